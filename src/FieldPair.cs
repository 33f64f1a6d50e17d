/*
 * Pairs a reflected field with a value that SetValueByString fills from text according to the
 * field's type.
 */
using System.Reflection;
using UnityEngine;
using System.Globalization;

public class FieldPair
{
    public object value;
    public FieldInfo info;

    public FieldPair(object value, FieldInfo info)
    {
        this.value = value;
        this.info = info;
    }

    public void SetValueByString(string s)
    {
        var t = info.FieldType;
        if (t == typeof(float))
        {
            // Invariant culture makes "1.5" parse the same on every locale; types other than
            // float, Color and string leave value unchanged.
            value = float.Parse(s, CultureInfo.InvariantCulture);
        } else if (t == typeof(Color))
        {
            value = ColorExtention.TryParse(s);
        } else if (t == typeof(string))
        {
            value = s;
        }
    }
}
