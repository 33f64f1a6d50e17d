/*
 * Shows part progress as a pair of sliders whose width grows with the number of parts, driven by
 * the game manager's part-changed event, and shows the current and next level numbers. The root is
 * hidden in Awake and shown only while the event asks for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSlider : MonoBehaviour
{
    [SerializeField]
    private Text _currentLevel;
    [SerializeField]
    private Text _nextLevel;
    [SerializeField]
    private Slider _slider;
    [SerializeField]
    private Slider _sliderNotFinished;
    [SerializeField]
    private Transform _root;
    [SerializeField]
    private RectTransform _sliderRect;
    [SerializeField]
    private RectTransform _slider2Rect;
    private void Awake()
    {
        SingletonMonobeh<GameManager>.Instance.OnPartChanged += UpdateCountParts;
        _root.gameObject.SetActive(false);
    }

    private void UpdateCountParts(PartCountInfo info)
    {
        if(_root.gameObject.activeSelf != info.show)
        {
            _root.gameObject.SetActive(info.show);
        }
        if (info.show)
        {
            // Each part adds 64 units of width; 5 parts give a width of 320, with the height
            // unchanged.
            Vector2 size = new Vector2(64 * info.count, _sliderRect.sizeDelta.y);
            _sliderRect.sizeDelta = size;
            _slider2Rect.sizeDelta = size;
            _slider.value = info.value;
            info.number++;
            _sliderNotFinished.value = info.value;
        }
    }
    public void SetCurrentLevel(int currentLvl, int nextLvl)
    {
        _currentLevel.text = currentLvl.ToString();
        _nextLevel.text = nextLvl.ToString();
    }
}
