/*
 * Base for attributes that carry a settable integer Order.
 */
namespace NaughtyAttributes
{
	public abstract class MetaAttribute : NaughtyAttribute
	{
		public int Order { get; set; }
	}
}
