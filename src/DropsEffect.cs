/*
 * Plays the first of several particle systems and recolors all of them.
 */
using UnityEngine;
public class DropsEffect : MonoBehaviour
{
    [SerializeField] ParticleSystem[] _systems;

    public void Play ()
    {
        _systems[0].Play ();
    }

    public void SetColor (Color color)
    {
        foreach (var item in _systems)
        {
            // MainModule is a struct, but setting its properties still changes the particle system
            // itself.
            ParticleSystem.MainModule mainPS = item.main;
            mainPS.startColor = color;
        }
    }
}
