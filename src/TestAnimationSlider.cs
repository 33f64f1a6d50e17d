/*
 * Mirrors a slider into the animator's Speed parameter at 1.5 times its value and shows the raw
 * value, so a slider at 0.4 sets Speed 0.6.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestAnimationSlider : MonoBehaviour
{
    [SerializeField] Slider _slider;

    [SerializeField] Text _debugSpeed;

    [SerializeField] Animator _animator;

    void OnEnable()
    {
        _animator.SetFloat("Speed", _slider.value * 1.5f);
        _debugSpeed.text = _slider.value.ToString();
    }

    public void OnValueChanged()
    {
        _animator.SetFloat("Speed", _slider.value * 1.5f);
        _debugSpeed.text = _slider.value.ToString();
    }
}
