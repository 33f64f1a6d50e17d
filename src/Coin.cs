/*
 * Spins the coin about its local up axis at 90 degrees per second and destroys its GameObject on
 * Deactivate.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(Vector3.up, 90f * Time.deltaTime);
    }

    public void Deactivate()
    {
        Destroy(gameObject);
    }
}
