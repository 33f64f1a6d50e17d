/*
 * Shows or hides a target by playing a show or hide clip after an optional delay, and starting
 * either call stops the one in progress. Showing activates the target before its clip plays, while
 * hiding deactivates it only after the hide clip stops playing.
 */
using System.Collections;
using UnityEngine;

public class ObjectShower : MonoBehaviour
{
    [SerializeField] protected RectTransform _target;
    [SerializeField] protected Animation _animation;
    [SerializeField] protected AnimationClip _show;
    [SerializeField] protected AnimationClip _hide;

    public void Show(float delay = 0)
    {
        StopAllCoroutines();
        StartCoroutine(ShowC(delay));
    }

    public void Hide(float delay = 0)
    {
        StopAllCoroutines();
        StartCoroutine(HideC(delay));
    }

    private IEnumerator ShowC(float delay)
    {
        yield return new WaitForSeconds(delay);
        _target.gameObject.SetActive(true);
        _animation.clip = _show;
        _animation.Play();
    }

    private IEnumerator HideC(float delay)
    {
        yield return new WaitForSeconds(delay);
        _animation.clip = _hide;
        _animation.Play();
        // Waits one frame before polling isPlaying, then waits each frame until the clip ends.
        yield return null;

        while (_animation.isPlaying)
        {
            yield return null;
        }

        _target.gameObject.SetActive(false);
    }
}
