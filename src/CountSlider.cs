/*
 * Shows or hides this slider by switching its GameObject, and sets how many increment marks _incs
 * holds.
 */
using UnityEngine.UI;
using UnityEngine;

public class CountSlider : ObjectShower
{
    [SerializeField] private Slider _slider;
    [SerializeField] private RectTransform _sliderRect;
    [SerializeField] private MultipleSimilarRectTransforms _incs = new MultipleSimilarRectTransforms();

    public void SetCount(int count, int from)
    {
        _incs.SetCount(count);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }


}
