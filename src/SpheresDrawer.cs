/*
 * Each frame, places a pool of renderers along the trajectory from InputManager and moves the aim
 * marker to the trajectory's target. The points bob along a time-scrolled animation curve and fade
 * from full opacity toward _endFade along the path.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpheresDrawer : MonoBehaviour
{
    [Range(0, 1)] [SerializeField] private float _endFade = 0.5f;

    [Range(0, 1)] [SerializeField] private float _size = 1f;
    [Range(0, 5)] [SerializeField] private float _addonScale = 1f;

    [SerializeField] private List<Renderer> _spheresRenderers = new List<Renderer>();

    [SerializeField] private Transform _aim;

    [SerializeField] private AnimationCurve _animationCurve;

    private void Update()
    {
        Vector3 targetPosition;

        Vector3[] positions = SingletonMonobeh<InputManager>.Instance.GetTrajectory(out targetPosition);
        
        SetPositions(positions);

        _aim.position = targetPosition;
    }

    private void SetPositions(Vector3[] positions)
    {
        // The pool grows by cloning the first renderer, so the list needs at least one entry. It
        // never shrinks, and renderers past the current point count keep their last state.
        if (positions.Length > _spheresRenderers.Count)
        {
            int dif = positions.Length - _spheresRenderers.Count;
            for (int i = 0; i < dif; i++)
            {
                var renderer = Instantiate(_spheresRenderers[0], transform);
                _spheresRenderers.Add(renderer);
            }
        }

        // Keeps the fractional part, so the phase cycles from 0 to 1; at Time.time 1 the phase is
        // 1.5 minus 1, or 0.5.
        float time = Time.time * 1.5f;
        time -= (int) time;

        float speedAddon = 1f / InputManager.TRAJECTORY_STEPS;

        for (int i = 0; i < positions.Length; i++)
        {
            var renderer = _spheresRenderers[i];
            var currentPosition = positions[i];
            // With 4 points and phase 0.5, point 2 gets t = 0.5 + 0.5 / TRAJECTORY_STEPS.
            float t = i * (1f / positions.Length) + speedAddon * time;
            currentPosition.y += _animationCurve.Evaluate(t) * _addonScale;

            renderer.transform.position = currentPosition;
            
            // Reading material gives this renderer its own instance, so the alpha change stays off
            // the shared material.
            var color = renderer.material.color;
            renderer.transform.localScale = Vector3.one * _size;
            color.a = Mathf.Lerp(1, _endFade, t);
            renderer.material.color = color;
        }
    }
}
