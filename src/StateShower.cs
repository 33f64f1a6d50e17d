/*
 * Exposes show and hide as inspector events. Show stores an optional callback, replacing any
 * earlier one, and Hide fires it after its own events without clearing it, so the callback runs
 * again on each Hide.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class StateShower : MonoBehaviour
{
    [SerializeField] private string _description;
    [SerializeField] private UnityEvent _eventsOnShow;
    [SerializeField] private UnityEvent _eventsOnHide;

    private Action _onHideCallback;
    
    public void Show(Action onHideCallback = null)
    {
        _onHideCallback = onHideCallback;
        _eventsOnShow.Invoke();
    }

    public void Hide()
    {
        _eventsOnHide.Invoke();
        _onHideCallback?.Invoke();
    }   
}
