/*
 * Enables and disables a fixed set of Activatable components together; the callback stored by
 * Enable runs at the start of Disable, before the members begin hiding.
 */
using UnityEngine;
using System;

public class ActivatablesGroup : MonoBehaviour
{
    [SerializeField] private Activatable[] _activatables;
    private Action _onDisable;

    public void Enable(Action onDisable = null)
    {
        _onDisable = onDisable;
        foreach (Activatable item in _activatables)
        {
            // Members get no callback of their own, which clears any callback they had stored.
            item.Enable();
        }
    }

    public void Disable()
    {
        if(_onDisable!=null) _onDisable();

        foreach (Activatable item in _activatables)
        {
            item.Disable();
        }
    }
}
