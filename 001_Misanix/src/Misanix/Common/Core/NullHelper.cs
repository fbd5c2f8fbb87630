using System.Collections;

namespace Misanix.Common.Core
{
    public static class NullHelper
    {
        public static bool IsNull(this object obj)
        {
            return obj == null;
        }

        public static bool IsNotNull(this object obj)
        {
            return obj != null;
        }

        /// <summary>
        /// True when items is not null and holds at least one item; a string must not be empty.
        /// </summary>
        public static bool IsNotNullAndEmpty(this IEnumerable items)
        {
            return items != null && items.GetEnumerator().MoveNext();
        }
    }
}
