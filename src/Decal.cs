/*
 * Base decal data: a serialized material and a sorting layer, exposed read-only to code that
 * renders decals.
 */
using UnityEngine;

public class Decal : MonoBehaviour
{
    [SerializeField]
    private Material myMaterial;

    [SerializeField]
    private int mySortingLayer;


    public Material material
    {
        get
        {
            return myMaterial;
        }
    }

    public int sortingLayer
    {
        get
        {
            return mySortingLayer;
        }
    }
}
