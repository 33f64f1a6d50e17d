/*
 * Holds a projector reference and a ColorizableSide field, and defines no behaviour.
 */
using UnityEngine;

public class ColorizeActor : MonoBehaviour
{
    [SerializeField] private Projector _projector;
    private ColorizableSide _colorizableSide;

}
