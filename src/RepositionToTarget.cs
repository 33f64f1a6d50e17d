/*
 * Keeps a UI rect over the current projectile by converting its world position to main-camera
 * screen coordinates in LateUpdate, after movement is done.
 */
using UnityEngine;

public class RepositionToTarget : MonoBehaviour
{
    [SerializeField] private Transform _target;
    [SerializeField] private RectTransform _rectTr;

    private void LateUpdate()
    {
        var projectile = SingletonMonobeh<GameManager>.Instance.CurrentProjectile;

        if (projectile != null)
        {
            _rectTr.position = Camera.main.WorldToScreenPoint(projectile.transform.position);
        }
    }
}
