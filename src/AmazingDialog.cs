/*
 * Shows a short praise popup: Show plays a heavy haptic and activates the text container, then a
 * coroutine enables the Activatable and disables it after _fadeTime seconds.
 */
using System.Collections;
using UnityEngine;

public class AmazingDialog : MonoBehaviour
{
    [SerializeField] private GameObject _amazingTextContainer;
    [SerializeField] private float _fadeTime = 2f;
    [SerializeField] private Activatable _activatable;

    private void Awake()
    {
        _amazingTextContainer.gameObject.SetActive(false);
    }

    private IEnumerator ShowAmazing()
    {
        _activatable.Enable();
        yield return new WaitForSeconds(_fadeTime);
        _activatable.Disable();
    }

    public void Show(int count)
    {
        TapticBroker.Vibrate(TaptickValue.ImpactHeavy);
        // Stopping the earlier run restarts the timer, so repeated calls keep the popup up for a
        // full _fadeTime after the last call.
        StopAllCoroutines();
        _amazingTextContainer.gameObject.SetActive(true);
        StartCoroutine(ShowAmazing());
    }
}
