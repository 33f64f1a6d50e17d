/*
 * Shows and hides the object of a linked Animatable by pairing its animator triggers with
 * switching that object on and off. Enable waits _enableDelayTime, switches the object on, then
 * plays the show trigger. Disable waits _disableDelayTime, plays the hide trigger, waits
 * _disableTime, switches the object off and then runs the callback stored by the last Enable. Each
 * call first stops any delay still running on this component, so the latest request wins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Activatable : MonoBehaviour
{
    [SerializeField] private float _disableDelayTime;
    [SerializeField] private float _enableDelayTime;
    [SerializeField] private float _enableTime;
    [SerializeField] private bool _enableDelayFromConfig;
    [SerializeField] private string _enableDelayConfigName;
    [SerializeField] private Animatable _animatable;
    [SerializeField] private float _disableTime = 1f;

    private GameObject ObjForSwitch
    {
        get { return _animatable.gameObject; }
    }
    public void SetEnableState(bool val)
    {
        if (val)
            Enable();
        else
            Disable();
    }
    private System.Action _onDisableCallback;
    public void Enable(Action onDisableCallback = null)
    {
        _onDisableCallback = onDisableCallback;
        StopAllCoroutines();

        // StartCoroutine cannot run on an inactive object, so when this one is off both objects
        // are switched on and shown at once, with no delay.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ChangeActivationAfterTime(_enableDelayTime, true,_animatable.PlayShow));
        }
        else
        {


            gameObject.SetActive(true);
            ObjForSwitch.SetActive(true);
            _animatable.PlayShow();
        }

    }

    public void Disable()
    {
        StopAllCoroutines();

        // When either object is already off, only the hide trigger is set; nothing is switched off
        // and the stored callback is not run.
        if (gameObject.activeInHierarchy&& ObjForSwitch.activeInHierarchy)
        {
            StartCoroutine(StartDisableWithDelay(_disableTime, false,_onDisableCallback));
        }
        else
            _animatable.PlayHide();
    }

    private IEnumerator StartDisableWithDelay(float time, bool state, Action onResult = null)
    {
        // With _disableDelayTime 0.5 and _disableTime 1, the hide trigger fires at 0.5 s and the
        // object goes off at 1.5 s.
        if (_disableDelayTime != 0)
            yield return new WaitForSeconds(_disableDelayTime);
        _animatable.PlayHide();
        if (time != 0)
        {
            yield return new WaitForSeconds(time);
        }
        ObjForSwitch.SetActive(state);
        if (onResult != null) onResult();
    }

    private IEnumerator ChangeActivationAfterTime(float time, bool state, Action onResult = null)
    {
        if (time != 0)
            yield return new WaitForSeconds(time);
        ObjForSwitch.SetActive(state);
        if (onResult != null) onResult();
    }
}
