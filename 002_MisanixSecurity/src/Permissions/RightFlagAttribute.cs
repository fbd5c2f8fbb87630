/*
 * Marks an enum as a right-flag type by passing the enum type and its strings straight to
 * EnumStringsAttribute. It applies only to enums, once, and is not inherited.
 */
using System;
using System.Runtime.InteropServices;

namespace Misanix.Security.Permissions
{
    /// <summary>
    /// 权限枚举标记
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
    [ComVisible(true)]
    [Serializable]
    public class RightFlagAttribute : Misanix.Common.Core.EnumStringsAttribute
    {
        public RightFlagAttribute(Type enumType, params string[] strings)
            : base(enumType, strings)
        {

        }
    }
}
