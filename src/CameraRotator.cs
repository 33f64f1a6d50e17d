/*
 * Turns the view to the front or the back by telling both the UV translator and the rotation
 * translator; the UV translator takes true for back and false for front.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour
{
    [SerializeField] private UvTranslator _uvTranslator;
    [SerializeField] private RotationTranslator _rotationTranslator;

    public void TurnFront()
    {
        _uvTranslator.Turn(false);
        _rotationTranslator.TurnFront();
    }

    public void TurnBack()
    {
        _uvTranslator.Turn(true);
        _rotationTranslator.TurnBack();
    }

}
