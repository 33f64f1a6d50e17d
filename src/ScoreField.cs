/*
 * A scoring ring whose point value comes from the game config by ring index; enabling it prints
 * that value on its text mesh, and it can flash or clear its color.
 */
using UnityEngine;

public class ScoreField : MonoBehaviour
{
    [SerializeField] private int _indexOfScoreInConfig;

    [SerializeField] private Collider _collider;
    [SerializeField] private Animation _animation;
    [SerializeField] private MeshRenderer _renderer;
    [SerializeField] private TextMesh _textMesh;
    public Collider Collider => _collider;
    public int Score => SingletonMonobeh<GameManager>.Instance.Config.game_settings.GetCoinsCountForRing(_indexOfScoreInConfig);

    public void Flash()
    {
        _animation.Play();
    }

    public void ClearLight()
    {
        // Reading material gives this renderer its own material instance, so setting transparent
        // black affects only this ring.
        _renderer.material.SetColor("_Color", new Color());
    }

    private void OnValidate()
    {
        // In the editor, an empty collider field is filled from this object's own collider.
        if (_collider == null)
        {
            _collider = GetComponent<Collider>();
        }
    }

    private void OnEnable()
    {
        _textMesh.text = Score.ToString();
    }
}
