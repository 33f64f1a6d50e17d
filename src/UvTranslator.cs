/*
 * Animates a mesh's main-texture offset and its _ColorSwitch shader float through coroutines. Turn
 * restarts the horizontal UV scroll. Going back always blends the switch to 1, and going forward
 * blends it to 0 only under the ColorsManager alternate style. With _debugAnimate set, Start
 * scrolls every 1.5 seconds with no end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UvTranslator : MonoBehaviour
{
    [SerializeField] private AnimationCurve _animationCurve;
    private float _time = 0.8f;
    [SerializeField] private float _offsetMove = 0.8f;
    private string _textureName = "_MainTex";

    [SerializeField] private MeshRenderer _renderer;

    [SerializeField] private bool _debugAnimate;
    
    IEnumerator UvTranslate()
    {
        Material material = _renderer.material;
        Vector2 offset = material.GetTextureOffset(_textureName);
        // Keeps only the fractional part of x so offsets don't grow with each turn: 2.4 becomes
        // 0.4 and, with the default move, targets 1.2. The cast truncates toward zero, so -1.3
        // becomes -0.3.
        offset.x -= (int)offset.x;
        Vector2 targetOffset = offset + Vector2.right * _offsetMove;
        float startTime = Time.time;
        while (Time.time < _time + startTime)
        {
            float currentTime = (Time.time - startTime) / _time;
            // LerpUnclamped lets curve values outside 0 to 1 overshoot; the set after the loop
            // snaps to the exact target.
            Vector2 offsetCurrent = Vector2.LerpUnclamped(offset, targetOffset, _animationCurve.Evaluate(currentTime));
            material.SetTextureOffset(_textureName, offsetCurrent);
            yield return null;
        }
        material.SetTextureOffset(_textureName, targetOffset);
    }
    public void Turn(bool back = false)
    {
        // Stopping everything first keeps an earlier scroll or blend from fighting the new one.
        StopAllCoroutines();
        StartCoroutine(UvTranslate());
        if (back)
        {
            StartCoroutine(ChangeBg(1));
        }
        else
        {
            if (SingletonMonobeh<ColorsManager>.Instance.AlterStyle)
            {
                StartCoroutine(ChangeBg(0));
            }
        }
    }

    IEnumerator ChangeBg(float val)
    {        
        float time = 0.5f;
        float startTime = Time.time;
        float colorBlend = _renderer.material.GetFloat("_ColorSwitch");
        while (Time.time < startTime + time)
        {
            float currentTime = 1 - (startTime + time - Time.time) / time;
            _renderer.material.SetFloat("_ColorSwitch", Mathf.Lerp(colorBlend, val, currentTime));
            yield return null;
        }
        _renderer.material.SetFloat("_ColorSwitch", val);
    }

    private IEnumerator Start()
    {
        if (!_debugAnimate)
        {
            yield return null;
        }
        else
        {
            Debug.Log("START");
            while (true)
            {
                yield return new WaitForSeconds(1.5f);
                StartCoroutine(UvTranslate());
            }
        }
    }
}
