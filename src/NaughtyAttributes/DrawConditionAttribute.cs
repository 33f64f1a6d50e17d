/*
 * Concrete attribute that adds nothing to its NaughtyAttribute base.
 */
namespace NaughtyAttributes
{
	public class DrawConditionAttribute : NaughtyAttribute
	{
		
	}
}
