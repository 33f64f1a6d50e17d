namespace NaughtyAttributes
{
	/// <summary>
	/// Used to inform that the member variable should be managed by custom drawer
	/// </summary>
	public abstract class DrawerAttribute : NaughtyAttribute
	{
	}
}
