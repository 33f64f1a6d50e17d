/*
 * One colour swatch toggle. Init gives it a material index, joins it to a toggle group, paints
 * both images with that material's colour and shows it. OnActivated reports the index only when
 * the toggle turns on, so a choice within a group raises one event and not a second one for the
 * toggle that turns off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ColorToggle : MonoBehaviour
{
    [SerializeField] private Toggle _toggle;
    [SerializeField] private Image _toggledImage;
    public event Action<int> OnActivated;
    private MaterialsLib _lib;
    private MaterialSettings _settings;
    private int _index;

    private void Awake()
    {
        _toggle.onValueChanged.AddListener(OnValueChanged);
    }

    private void OnDestroy()
    {
        _toggle.onValueChanged.RemoveAllListeners();
    }

    private void OnValueChanged(bool b)
    {
        if (b && OnActivated != null)
            OnActivated(_index);
    }

    public void Init(int index, MaterialsLib lib, ToggleGroup toggleGroup)
    {
        _index = index;
        _toggle.group = toggleGroup;
        _lib = lib;
        _settings = _lib.GetMaterialByIndex(index);
        _toggle.image.color = _settings.Color;
        _toggledImage.color = _settings.Color;
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public void SetSelected()
    {
        // Setting isOn raises onValueChanged if the toggle was off, so OnActivated then fires with
        // this index.
        _toggle.isOn = true;
    }

}
