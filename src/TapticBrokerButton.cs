/*
 * Vibrates with the configured taptic value whenever the sibling Button is clicked. OnValidate
 * fills a missing button reference, and Awake registers the click listener.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TapticBrokerButton : MonoBehaviour
{
    [SerializeField]
    private Button _button;

    [SerializeField]
    private TaptickValue _taptickValue;
    private void OnValidate()
    {
        if (_button == null)
            _button = GetComponent<Button>();
    }

    void Awake()
    {
        _button.onClick.AddListener(() =>
        {
            TapticBroker.Vibrate(_taptickValue);
        });    
    }
}
