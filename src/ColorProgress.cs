/*
 * Holds a private list of PartProgress entries, created empty.
 */
using System.Collections.Generic;

public class ColorProgress
{
    private List<PartProgress> _progresses = new List<PartProgress>();

}
