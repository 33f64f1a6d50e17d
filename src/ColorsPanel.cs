/*
 * Keeps a pool of colour toggles under this object and relays any toggle's activation as
 * OnToggled, carrying its material index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class ColorsPanel : MonoBehaviour
{
    private MaterialsLib _lib;
    private List<ColorToggle> _toggles = new List<ColorToggle>();
    [SerializeField] private ColorToggle _toInstantiate;
    [SerializeField] private ToggleGroup _toggleGroup;
    public event Action<int> OnToggled;
    private void OnToggleChanged(int index)
    {
        if (OnToggled != null) OnToggled(index);
    }

    private void OnDestroy()
    {
        foreach (var toggle in _toggles)
            toggle.OnActivated -= OnToggleChanged;
    }

    private void Awake()
    {
        // Fills the list with the toggles already placed among the children, so they join the pool
        // before any are created.
        GetComponentsInChildren(_toggles);
        foreach (var toggle in _toggles)
            toggle.OnActivated += OnToggleChanged;
    }

    public void InitByIndices(List<int> indexes, MaterialsLib lib)
    {
        _lib = lib;
        // The pool only grows: with 3 toggles and 5 indices, 2 are created; a later call with 2
        // indices hides the other 3 but keeps them.
        if (_toggles.Count < indexes.Count)
        {
            int count = indexes.Count - _toggles.Count;
            for (int i = 0; i < count; i++)
            {
                ColorToggle toggle = Instantiate(_toInstantiate, Vector3.one, Quaternion.identity, transform);
                _toggles.Add(toggle);
                toggle.OnActivated+=OnToggleChanged;
            }
        }

        for (int i = 0; i < _toggles.Count; i++)
        {
            _toggles[i].Deactivate();
        }

        for (int i = 0; i < indexes.Count; i++)
        {
            _toggles[i].Init(indexes[i], lib, _toggleGroup);
        }

        // Needs at least one toggle in the pool; turning the first one on raises OnToggled with
        // indexes[0] if it was off.
        _toggles[0].SetSelected();
    }
}
