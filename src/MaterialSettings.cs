/*
 * Serializable entry that wraps a material asset. A per-entry copy of it is made on first access,
 * so color changes land on the copy, not on the shared asset.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialSettings
{
    [SerializeField] private string _sysName;
    [SerializeField] private string _title;
    [SerializeField] private int _id;
    [SerializeField] private Material _material;

    private Material _materialInstance;
    private void RefreshMaterial()
    {
        // Made once; all later calls reuse the same instance.
        if (_materialInstance == null)
        {
            _materialInstance = new Material(_material);
        }
    }

    Color _runtimeNewColor;

    public void SetRuntimeNewColor(Color color)
    {
        _runtimeNewColor = color;
        RefreshMaterial();
        // The color is written to the copy, which Color then reads back.
        _materialInstance.color = _runtimeNewColor;
    }

    public Color Color
    {
        get
        {
            RefreshMaterial();
            return _materialInstance.color;
        }
    }
    public Material Material
    {
        get
        {
            RefreshMaterial();
            return _materialInstance;
        }
    }
}
