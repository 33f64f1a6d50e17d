/*
 * Owns the one level view placed under a root transform, passing colorizing progress and Clear to
 * that view and slide requests to an ObjectTranslator that moves the root. SetCurrentLevel must
 * run first when no view is assigned in the inspector, because the progress and Clear calls use
 * _levelView without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelViewManager : SingletonMonobeh<LevelViewManager>
{
    [SerializeField] private ObjectTranslator translator;

    [SerializeField] private LevelView _levelView;
    [SerializeField] private Transform _levelViewRoot;

    public void SetLevelViewProgress(List<PartProgress> progresses, bool isFull = false)
    {
        _levelView.SetColorizingProgress(progresses, isFull);
    }

    public void Clear()
    {
        _levelView.Clear();
    }

    public void ShowFlashed(bool instant = false, Action action = null)
    {
        translator.ShowFlashed(
            _levelViewRoot, instant, action);
    }

    public void Show(bool instant = false, Action action = null)
    {
        translator.Show(
            _levelViewRoot, instant, action);
    }

    public void Hide(bool instant = false, Action action = null)
    {
        translator.Hide(
            _levelViewRoot, instant, action);
    }

    public void SetCurrentLevel(LevelSet currentlevel)
    {
        if (_levelView != null)
        {
            // The old view is destroyed and the field cleared before the new copy is made, so the
            // view is replaced rather than kept alongside.
            Destroy(_levelView.gameObject);
            _levelView = null;
        }

        _levelView = Instantiate(currentlevel.View, _levelViewRoot);
        // Resets the local offset so the new view sits exactly at the root's origin, whatever
        // position the prefab was saved with.
        _levelView.transform.localPosition = Vector3.zero;
    }
}
