using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OnToggleChanged : MonoBehaviour
{
    [SerializeField] private Toggle _toggle;
    [SerializeField] private UnityEvent<bool> _event;
    [SerializeField] private Renderer _renderer;

    private void Awake()
    {
        // Defaults to 1 (on) when no value was saved yet.
        var greenv = PlayerPrefs.GetInt("Green", 1);
        // The listener is added before setting isOn, and the renderer is set as well, since an
        // unchanged isOn raises no event.
        _toggle.onValueChanged.AddListener(OnToggled);
        _toggle.isOn = Convert.ToBoolean(greenv);
        _renderer.enabled = _toggle.isOn;
    }

    private void OnToggled(bool val)
    {
        _renderer.enabled = val;
        PlayerPrefs.SetInt("Green", Convert.ToInt32(val));
        PlayerPrefs.Save();
    }
}
