/*
 * Plays the assigned Animation's default clip whenever Shake is called.
 */
using UnityEngine;

public class CapsuleAnimator : MonoBehaviour
{
    [SerializeField] private Animation _animation;

    public void Shake()
    {
        _animation.Play();
    }
}
