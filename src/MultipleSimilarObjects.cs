/*
 * Keeps a pool of identical components under one root and shows only the first N. SetCount clones
 * the first item under _rootTransform when that is set, otherwise under _root, then toggles each
 * item's active state. Items are never destroyed, only hidden.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MultipleSimilarObjects<T> where T : Component
{
    [SerializeField] private List<T> _items = new List<T>();
    [SerializeField] private RectTransform _root;
    [SerializeField] private Transform _rootTransform;
    /// <summary>
    /// Starting at -1 means the first SetCount with any non-negative count does its work.
    /// </summary>
    private int _lastCount = -1;

    public void ActivateRoot(bool val)
    {
        if (_rootTransform != null)
        {
            _rootTransform.gameObject.SetActive(val);
        }
        else
        {
            _root.gameObject.SetActive(val);
        }
    }

    public List<T> Items => _items;
    public int LastCount => _lastCount;

    public void SetCount(int count)
    {
        if (count == _lastCount)
        {
            return;
        }

        // The first list item is the template, so the list must hold at least one item; for
        // example 3 items and count 5 clone item 0 twice.
        if (count > _items.Count)
        {
            var diff = count - _items.Count;
            for (int i = 0; i < diff; i++)
            {
                if (_rootTransform != null)
                {
                    var created = Object.Instantiate(_items[0], _rootTransform);
                    _items.Add(created);
                }
                else
                {
                    var created = Object.Instantiate(_items[0], _root);
                    _items.Add(created);
                }
            }
        }

        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].gameObject.SetActive(i < count);
        }

        _lastCount = count;
    }
}
