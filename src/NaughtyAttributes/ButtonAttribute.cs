using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Attribute used to draw a method as a button in the inspector.
    /// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public class ButtonAttribute : DrawerAttribute
    {
		public string Text { get; private set; }

		public ButtonAttribute(string text = null)
		{
			Text = text;
		}
    }
}
