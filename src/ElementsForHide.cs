/*
 * Gives NaughtyAttributes editor buttons that disable or enable one assigned Activatable.
 */
using UnityEngine;
using NaughtyAttributes;
public class ElementsForHide : MonoBehaviour
{
    [SerializeField] string _description;
    [SerializeField] Activatable _activatable;

    [Button("Hide")]
    public void Hide()
    {
        _activatable.Disable();
    }

    [Button("Show")]
    public void Show()
    {
        _activatable.Enable();
    }
}
