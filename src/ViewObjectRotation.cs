/*
 * Spins the object each frame around the axis from itself to the game camera at 3 × rotationSpeed
 * × config rotation_speed degrees per second; for example, 30 and 1 give 90 degrees per second.
 */
using UnityEngine;

public class ViewObjectRotation : MonoBehaviour {
    public float rotationSpeed = 30;

    void Update() {
        transform.RotateAround(
            transform.position,
            SingletonMonobeh<GameManager>.Instance.Camera.transform.position - transform.position,
            3 * Time.deltaTime * rotationSpeed * SingletonMonobeh<GameManager>.Instance.Config.game_settings.rotation_speed);
    }

}
