using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Attribute used to make a non-serialized field displayed in the inspector.
    /// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class ShowNonSerializedFieldAttribute : DrawerAttribute
    {
    }
}
