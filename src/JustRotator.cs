/*
 * Spins the object around its local up axis at 45 degrees per second, multiplied by _speed.
 */
using UnityEngine;

public class JustRotator : MonoBehaviour
{
    [SerializeField]
    private float _speed = 1f;
     
    void Update()
    {
        transform.Rotate(Vector3.up, 45 * Time.deltaTime * _speed);
    }
}
