/*
 * ScriptableObject asset exposing a single ColorizeActor prefab reference read-only.
 */
using UnityEngine;
    public class PrefabsLib : ScriptableObject
    {
        [SerializeField] private ColorizeActor _colorizeActor;
        public ColorizeActor ColorizeActor => _colorizeActor;
    }
