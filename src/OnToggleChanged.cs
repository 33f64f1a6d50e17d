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
        // The listener is added before setting isOn so the saved value also updates the renderer
        // on start.
        _toggle.onValueChanged.AddListener(OnToggled);
        _toggle.isOn = Convert.ToBoolean(greenv);
    }

    private void OnToggled(bool val)
    {
        _renderer.enabled = val;
        PlayerPrefs.SetInt("Green", Convert.ToInt32(val));
        PlayerPrefs.Save();
    }
}
