using System;

namespace Misanix.Common.Core
{
    /// <summary>
    /// Display strings of an enum's members, in the members' order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
    [Serializable]
    public class EnumStringsAttribute : Attribute
    {
        public EnumStringsAttribute(Type enumType, params string[] strings)
        {
            EnumType = enumType;
            Strings = strings;
        }

        public Type EnumType { get; private set; }

        public string[] Strings { get; private set; }
    }
}
