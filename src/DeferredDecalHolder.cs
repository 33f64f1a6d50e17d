/*
 * A single store of registered decals, created lazily the first time instance is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeferredDecalHolder
{
    private static DeferredDecalHolder myDecalHolder;

    static DeferredDecalHolder()
    {
    }

    internal static DeferredDecalHolder instance
    {
        get
        {
            if (myDecalHolder == null)
            {
                myDecalHolder = new DeferredDecalHolder();
            }

            return myDecalHolder;
        }
    }

    /// <summary>
    /// A HashSet keeps one entry per decal: adding a decal twice stores it once, and removing an
    /// absent decal does nothing.
    /// </summary>
    internal HashSet<Decal> myDecals = new HashSet<Decal>();

    internal void AddDecal(Decal aDecal)
    {
        myDecals.Add(aDecal);
    }

    internal void RemoveDecal(Decal aDecal)
    {
        myDecals.Remove(aDecal);
    }
}
