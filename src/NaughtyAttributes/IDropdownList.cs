using System.Collections.Generic;

namespace NaughtyAttributes
{
    /// <summary>
    /// Name and value pairs that a dropdown lists.
    /// </summary>
    public interface IDropdownList : IEnumerable<KeyValuePair<string, object>>
    {
    }
}
