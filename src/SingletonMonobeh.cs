/*
 * Generic base for MonoBehaviour singletons. A static _instance exists per closed type T; Awake
 * sets it and OnDestroy clears it, and Instance falls back to a search of loaded objects while it
 * is empty. Two static events, UpdatedWith and Updated, store their handlers on the current
 * instance. Subscribing while no instance is found is dropped, and subscriptions go away when the
 * instance is replaced.
 */
using UnityEngine;
using System;

public class SingletonMonobeh<T> : MonoBehaviour
where T : SingletonMonobeh<T> {

    protected static T _instance;

    void Awake() {
        _instance = this.gameObject.GetComponent<T>();
    }

    void OnDestroy() {
        _instance = null;
    }

    public static bool TryGetInstance(out T instance) {
        instance = _instance;
        return _instance != null;
    }

    public static T Instance {
        get {
            if (_instance == null) {
                // FindObjectsOfTypeAll also returns hidden and non-scene objects. The first result
                // is taken, then replaced by the first one with HideFlags.None, so scene objects
                // are preferred.
                T[] potentialInstances = Resources.FindObjectsOfTypeAll<T>();
                if (potentialInstances.Length >= 1) {
                    _instance = potentialInstances[0];
                }

                foreach (var o in potentialInstances)
                    if (o.hideFlags == HideFlags.None) {
                        _instance = o;
                        break;
                    }
            }

            return _instance;
        }
    }

    /// value "true" means show
    public static event Action<bool> UpdatedWith {
        add {
            var instance = Instance;
            if (instance == null)
                return;
            instance._updatedWith += value;
        }
        remove {
            // Removal uses _instance directly, so unsubscribing never triggers the object search.
            if (_instance == null)
                return;
            _instance._updatedWith -= value;

        }
    }

    event Action<bool> _updatedWith;

    protected static void OnUpdated(bool value) {
        var instance = Instance;
        if (instance == null)
            return;

        if (instance._updatedWith != null)
            instance._updatedWith(value);
    }


    public static void ClearUpdateList() {
        var instance = Instance;
        if (instance == null) return;
        // Clears only Updated handlers; UpdatedWith handlers stay bound.
        instance._updated = null;
    }
        
    public static event Action Updated {
        add {
            var instance = Instance;
            if (instance == null)
                return;

            // Each existing handler is compared with the new one, and a handler already in the
            // list is logged and not added a second time.
            if (instance._updated != null) {
                var invList = instance._updated.GetInvocationList();
                bool contains = false;
                
                for(int i=0; i< invList.Length; i++)
                    if (invList[i] == (Delegate) value) {
                        Console.WriteLine(value+" already binded");
                        contains = true;
                    }

                if (contains == false) {
                    instance._updated += value;
                }
            } else {
                instance._updated += value;
            }
        }

        remove {
            if (_instance == null)
                return;

            _instance._updated -= value;

        }
    }

    event Action _updated;

    protected static void OnUpdated() {
        var instance = Instance;
        if (instance == null)
            return;

        if (instance._updated != null)
            instance._updated();
    }
}
