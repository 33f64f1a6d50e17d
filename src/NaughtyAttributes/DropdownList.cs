/*
 * Ordered list of display-name and value pairs, with values stored as object so value types are
 * boxed. Duplicate names are kept, and both enumerators walk the same list in insertion order.
 */
using System.Collections;
using System.Collections.Generic;

namespace NaughtyAttributes
{
    public class DropdownList<T> : IDropdownList, IEnumerable<KeyValuePair<string, object>>
    {
        private List<KeyValuePair<string, object>> values;

        public DropdownList()
        {
            values = new List<KeyValuePair<string, object>>();
        }

        public void Add(string displayName, T value)
        {
            var pair = new KeyValuePair<string, object>(displayName, value);
            values.Add(pair);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        /// <summary>
        /// Copies every pair into a new DropdownList&lt;object&gt; in the same order and only reads
        /// the source list.
        /// </summary>
        public static explicit operator DropdownList<object>(DropdownList<T> target) {
            DropdownList<object> newObj = new DropdownList<object>();
            foreach(var pair in target) {
                newObj.Add(pair.Key, pair.Value);
            }
            return newObj;
        }
    }
}
