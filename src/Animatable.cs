/*
 * Plays show and hide triggers on an optional Animator, and does nothing when no animator is
 * assigned.
 */
using UnityEngine;

public class Animatable : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private string _showTriggerName = "Show";
    [SerializeField] private string _hideTriggerName = "Hide";

    public virtual void PlayHide()
    {
        // Hide is skipped on an inactive object, while show is not.
        if (_animator && gameObject.activeInHierarchy)
        {
            _animator.ResetTrigger(_showTriggerName);
            _animator.SetTrigger(_hideTriggerName);
        }
    }

    public virtual void PlayShow()
    {
        if (_animator)
        {
            // Resetting the opposite trigger first stops an earlier queued trigger from firing
            // after this one.
            _animator.ResetTrigger(_hideTriggerName);
            _animator.SetTrigger(_showTriggerName);
        }
    }
}
