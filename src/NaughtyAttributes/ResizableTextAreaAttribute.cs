using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Attribute used on string fields to drawing them as a text field that can be resized
    /// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public class ResizableTextAreaAttribute : DrawerAttribute
    {
    }
}
