/*
 * Coordinates a big and a small wall orbit. SetScenario gives each orbit its OrbitScenario from a
 * ScenarioInfo and records which ones got one. Stop, continue and activate calls go to whichever
 * orbit fields are assigned, and ContinueRotate resumes only the orbits that received a scenario.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbitsController : MonoBehaviour
{
    [SerializeField] private WallBlockOrbit _bigOrbit;
    [SerializeField] private WallBlockOrbit _smallOrbit;
    private bool _bigOrbitSet, _smallOrbitSet;

    public void StopRotateCurrent()
    {
        if (_bigOrbit != null)
        {
            _bigOrbit.StopRotateCurrent();
        }

        if (_smallOrbit != null)
        {
            _smallOrbit.StopRotateCurrent();
        }
    }

    public void ContinueRotate()
    {
        if (_bigOrbit != null && _bigOrbitSet)
        {
            _bigOrbit.ContinueRotate();
        }

        if (_smallOrbit != null && _smallOrbitSet)
        {
            _smallOrbit.ContinueRotate();
        }
    }

    public void Activate(bool val)
    {
        if (_bigOrbit != null)
        {
            _bigOrbit.Activate(val);
        }

        if (_smallOrbit != null)
        {
            _smallOrbit.Activate(val);
        }
    }

    public void SetScenario(ScenarioInfo info)
    {
        // Only the orbits that get an OrbitScenario have a rotation sequence to continue.
        _bigOrbitSet = info?.BigOrbitScenario != null;
        _smallOrbitSet = info?.SmallOrbitScenario != null;
        // A null info resets both orbits and deactivates them; both orbit fields must be assigned
        // here, because Init is called on them without a null check.
        if (info == null)
        {
            _bigOrbit.Init(null);
            _smallOrbit.Init(null);
            Activate(false);
            return;
        }

        // OrbitsCount reads _orbits.Length, so this line needs a non-null orbits array.
        Debug.LogWarning(info.OrbitsCount + " OrbitsCount");
        
        var bigInfo = info.BigOrbitScenario;
        var smallInfo = info.SmallOrbitScenario;

        // An orbit the scenario does not cover is given null; for example, a one-entry array
        // leaves the small orbit with null.
        _bigOrbit.Init(bigInfo);
        _smallOrbit.Init(smallInfo);
    }
}
