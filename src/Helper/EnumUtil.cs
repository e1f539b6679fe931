using System;
using System.Collections.Generic;

namespace Helper
{
    public static class EnumUtil
    {
        public static int GetCountEnumElements<T>()
        {
            return Enum.GetNames(typeof(T)).Length;
        }

        public static List<string> GetStringValues<T>()
        {
            return new List<string>(Enum.GetNames(typeof(T)));
        }

        /// <summary>
        /// Returns the index of value among the members of its enum, or -1 when it is no member.
        /// </summary>
        public static int GetEnumElementIndex<T>(T value)
        {
            return Array.IndexOf(Enum.GetValues(typeof(T)), value);
        }
    }
}
