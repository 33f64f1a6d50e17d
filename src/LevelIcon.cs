/*
 * Swaps an icon's sprite between the off, on and current states for the level progress row, and
 * exposes the Image so callers can tint it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIcon : MonoBehaviour
{
    [SerializeField]
    private Sprite _on;
    [SerializeField]
    private Sprite _off;
    [SerializeField]
    private Sprite _current;
    [SerializeField]
    private Image _image;

    public Image Image => _image;

    public void Highlighted(LevelIconState state)
    {
        // A state value with no matching case leaves the current sprite unchanged.
        switch(state)
        {
            case LevelIconState.Off:
            _image.sprite = _off;
            break;
            case LevelIconState.On:
            _image.sprite = _on;
            break;
            case LevelIconState.Current:
            _image.sprite = _current;
            break;
        }
    }
}
