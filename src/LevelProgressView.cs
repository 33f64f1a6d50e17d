/*
 * Shows per-part progress as a row of level icons, driven by the game manager's part-changed
 * event. Each update shows or hides the root through the Activatable and resizes the icon set to
 * the part count. Icons before the current part are marked on, the current one is marked current,
 * and the rest are marked off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressView : MonoBehaviour
{
    [SerializeField]
    private Text _currentLevel;
    [SerializeField]
    private Text _nextLevel;
    [SerializeField]
    private Transform _root;
    [SerializeField]
    private MultipleSimilarLevelIcons _similarLevelIcons = new MultipleSimilarLevelIcons();
    [SerializeField]
    private Activatable _activatable;

    private void Awake()
    {
        SingletonMonobeh<GameManager>.Instance.OnPartChanged += UpdateCountParts;
        _root.gameObject.SetActive(false);
    }

    public void SetColor(Color color)
    {
        foreach(var icon in _similarLevelIcons.Items)
        {
            icon.Image.color = color;
        }
    }

    private void UpdateCountParts(PartCountInfo info)
    {
        // The toggle is called only when the requested visibility differs from the root's active
        // state.
        if(_root.gameObject.activeSelf != info.show)
        {
            _activatable.SetEnableState(info.show);
        }
        if (info.show)
        {
            _similarLevelIcons.SetCount(info.count);
            var items = _similarLevelIcons.Items;
            for (int i = 0; i < items.Count; i++)
            {
                LevelIconState state = LevelIconState.Off;
                // For example, with a count of 4 and a number of 2, icons 0 and 1 are on, icon 2
                // is current and icon 3 is off.
                if (info.number > i)
                {
                    state = LevelIconState.On;
                }
                else if (info.number == i)
                {
                    state = LevelIconState.Current;
                }
                items[i].Highlighted(state);
            }
        }
    }
    public void SetCurrentLevel(int currentLvl, int nextLvl)
    {
        _currentLevel.text = currentLvl.ToString();
        _nextLevel.text = nextLvl.ToString();
    }
}
