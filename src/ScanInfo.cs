/*
 * Holds one scan sample: an iteration, a position and the colorizable side hit, if any. Sorting
 * orders samples with an uncolorized side first, then those with a colorized side, then those with
 * no side. Within each group the lower iteration comes first.
 */
using System;
using UnityEngine;

public struct ScanInfo : IComparable<ScanInfo>
{
    public int iteration;
    public Vector3 pos;
    public ColorizableSide side;

    public ScanInfo(int iteration, Vector3 pos, ColorizableSide side)
    {
        this.iteration = iteration;
        this.pos = pos;
        this.side = side;
    }

    /// <summary>
    /// Prints "null" in place of the side details when no side was recorded.
    /// </summary>
    public override string ToString()
    {
        string text = "null";
        if (side != null)
        {
            text = side.name + "  colorized " + side.Colorized.ToString();
        }
        return this.pos.ToString() + "  " + iteration + " " + text;
    }

    private int CompareIteration(ScanInfo other)
    {
        if (this.iteration == other.iteration)
        {
            return 0;
        }
        else
        {
            if (this.iteration > other.iteration)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// For example, an uncolorized side at iteration 5 sorts before a colorized side at iteration
    /// 1, and both sort before a side-less sample.
    /// </summary>
    public int CompareTo(ScanInfo other)
    {
        // Equal sides, including two null sides, go straight to the iteration comparison.
        if (this.side == other.side)
        {
            return CompareIteration(other);
        }
        else
        {
            if (this.side != null && other.side == null)
            {
                return -1;
            }
            if (this.side == null && other.side != null)
            {
                return 1;
            }

            // Both sides are non-null here, because the mixed cases returned above.
            if (this.side.Colorized == other.side.Colorized)
            {
                return CompareIteration(other);
            }
            else
            {
                if (this.side.Colorized && !other.side.Colorized)
                {
                    return 1;
                }
                if (!this.side.Colorized && other.side.Colorized)
                {
                    return -1;
                }
                return 0;
            }
        }
    }
}
