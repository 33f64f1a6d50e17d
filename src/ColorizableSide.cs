/*
 * One paintable part of a model, made of several renderers whose materials blend between an
 * uncoloured and a coloured look through the _ColorSwitch float, where 0 is uncoloured and 1 is
 * coloured. Colorize records the hit, reports false to success when the part is already painted,
 * and raises OnColorized. StartColorizing then plays the drops effect and either paints the part
 * for the first time, reporting true and adding one coin, or replays a short flash. Sides sort by
 * descending centre x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[DisallowMultipleComponent]
public class ColorizableSide : MonoBehaviour, IComparable
{
    [SerializeField] private Vector3 _center;
    [SerializeField] private Color _defaultColor = new Color(1, 1, 1, 1);
    [SerializeField] private Renderer[] _renderers;
    [SerializeField] private Collider[] _colliders;
    public Color DefaultColor { get { return _defaultColor; } }
    public Action<ColorizableSide> OnColorized;

    private float _flashingTime = .25f;
    private bool _colorized = false;
    public bool Colorized { get { return _colorized; } }

    private LastColorizeSettings _colorizeSettings;
    private Vector3 _vector;
    private System.Action<bool> _success;
    private DropsEffect _dropsEffect;

    private IEnumerator StartFlashing()
    {
        AnimationCurvesSet set = GameManager.Instance.AnimationsSet;
        AnimationCurve flashes = set.Flashing;

        float timeWhenStarted = Time.time;

        while (timeWhenStarted + _flashingTime > Time.time)
        {
            // The flash lasts _flashingTime: at 0.1 s into 0.25 s the curve is sampled at 1 -
            // 0.15/0.25 = 0.4, and the blend is fixed at 1 when the flash ends.
            SetColorBlend(flashes.Evaluate(1-(timeWhenStarted + _flashingTime - Time.time)/_flashingTime));
            yield return null;
        }
        SetColorBlend(1);
    }

    public void StartColorizing()
    {
        // Colorize must run first, since it sets the drops effect that is played here.
        _dropsEffect.Play();
        // A repeat hit only flashes; success, the coin and the colorized flag belong to the first
        // hit alone.
        if (_colorized) {
            StartCoroutine(StartFlashing());
        } else {
            if (_success!=null)
                _success(true);

            SetColorBlend(1);
            _colorized = true;
            GameManager.Instance.AddCoinsCount(1);
        }
    }

    public void ColorizeMaterial()
    {
        SetColorBlend(1);
    }

    public void DecolorizeMaterial()
    {
        SetColorBlend(0);
    }

    private void RefreshUncolorizedColor()
    {
        Color grayColor = GameManager.Instance.DefaultValuesConfig.UncolorizedAlternativeColor;
        foreach (Renderer renderer in _renderers)
        {
		    // Renderer.materials gives this renderer's own material instances, so other objects
		    // that use the same material asset are not changed here or in SetColorBlend.
		    foreach(var material in renderer.materials)
		    {
                material.SetColor("_Color", grayColor);
            }
        }
    }

    private void SetColorBlend(float blend)
    {
        foreach (Renderer renderer in _renderers)
        {
		    foreach(var material in renderer.materials)
		    {
                material.SetFloat("_ColorSwitch", blend);
            }
        }
    }

    public void Colorize(int index, MaterialsLib lib, System.Action<bool> success,
        Vector3 position, Vector3 vector, DropsEffect dropsEffect)
    {
        TapticBroker.Vibrate(TaptickValue.ImpactMedium);
        _success = success;
        _dropsEffect = dropsEffect;
        _colorizeSettings = new LastColorizeSettings(index, lib);
        _vector = vector;
        // A repeat hit reports false here, while OnColorized is raised for every hit.
        if (_colorized && _success!=null)
            _success(false);
        if (OnColorized!=null) OnColorized(this);
    }

    /// <summary>
    /// Orders sides by descending center x; equal x values compare as 0.
    /// </summary>
    public int CompareTo(object obj) {
        ColorizableSide colorizable = obj as ColorizableSide;
        // Null or any other type returns 1. Example: sides with centres at x 5 and x 2 sort the x
        // 5 side first.
        if (colorizable == null)
            return 1;
        if (Center.x > colorizable.Center.x)
            return -1;
        return Center.x < colorizable.Center.x ? 1 : 0;
    }

    private Vector3 Center { get { return Bounds.center; } }

    /// <summary>
    /// The box around the renderer centers, started at the first one.
    /// </summary>
    public Bounds Bounds {
        get {
            // Starting from a zero-size box at the first centre keeps the origin out of the
            // result: centres (1,0,0) and (3,2,0) give centre (2,1,0) and size (2,2,0). With no
            // renderers the box is empty at the origin.
            Bounds bounds = _renderers.Length > 0 ? new Bounds(_renderers[0].bounds.center, Vector3.zero) : new Bounds();
            foreach (Renderer renderer in _renderers)
            {
                bounds.Encapsulate(renderer.bounds.center);
            }
            return bounds;
        }
    }

    private void Awake()
    {
        // Needs ColorsManager.Instance to exist. In the alternate style every material's _Color is
        // set to the configured grey before the part starts uncoloured.
        if (ColorsManager.Instance.AlterStyle)
            RefreshUncolorizedColor();
        SetColorBlend(0);
    }

    public Collider[] Colliders { get => _colliders; set => _colliders = value; }

    public void ReceiveShadowsOn() {
        SetReceiveShadows(true);
    }

    public void SetReceiveShadows(bool val)
    {
        if (_renderers != null) {
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].receiveShadows = val;
            }
        }
    }

    public void EditorScan()
    {
        _renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer item in _renderers)
        {
            // Renderers without a collider get a MeshCollider before colliders are gathered, so
            // the new colliders end up in _colliders.
            if(item.GetComponent<Collider>() == null)
            {
                item.gameObject.AddComponent<MeshCollider>();
            }
        }
        _colliders = GetComponentsInChildren<Collider>();
    }

    public void TurnOffRenderers()
    {
        foreach (Renderer item in _renderers)
        {
            // Only rendering stops; the colliders are left as they are.
            item.enabled = false;
        }
    }
}

/// <summary>
/// Pairs the material index with the library passed to Colorize.
/// </summary>
public struct LastColorizeSettings{
    public int index;
    public MaterialsLib lib;
    public LastColorizeSettings(int index, MaterialsLib lib)
    {
        this.index = index;
        this.lib = lib;
    }
}
