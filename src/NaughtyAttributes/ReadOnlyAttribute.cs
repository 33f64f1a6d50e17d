using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Attribute used to make a property non-editable in the inspector.
    /// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class ReadOnlyAttribute : DrawerAttribute
    {
    }
}
