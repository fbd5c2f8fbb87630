using System;
using System.Collections.Generic;

namespace Misanix.Common.Core
{
    public static class EnumHelper
    {
        /// <summary>
        /// T's name when T is an enum, else null.
        /// </summary>
        public static string EnumName<T>()
        {
            return typeof(T).IsEnum ? typeof(T).Name : null;
        }

        /// <summary>
        /// Each defined non-zero member of T whose bits all stand in value.
        /// </summary>
        public static T[] Parse<T>(T value) where T : struct
        {
            long bits = Convert.ToInt64(value);
            List<T> members = new List<T>();
            foreach (T member in Enum.GetValues(typeof(T)))
            {
                long memberBits = Convert.ToInt64(member);
                if (memberBits != 0 && (bits & memberBits) == memberBits)
                {
                    members.Add(member);
                }
            }
            return members.ToArray();
        }
    }
}
