using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Attribute used to make native property displayed in the inspector.
    /// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class ShowNativePropertyAttribute : DrawerAttribute
    {
    }
}
