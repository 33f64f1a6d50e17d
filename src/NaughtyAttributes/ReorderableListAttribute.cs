using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Attribute used on lists to make the list reorderable.
    /// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class ReorderableListAttribute : DrawerAttribute
    {
    }
}
