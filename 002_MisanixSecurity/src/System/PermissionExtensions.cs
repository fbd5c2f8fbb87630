/*
 * Adds permission helpers to Public, Me and IApplicationStartContext. They cover a process-wide
 * timestamp for permission changes, checks of the current principal against a droit, and a static
 * registry of enum types that act as system rights.
 */
using System;
using System.Collections.Generic;

namespace System
{
    public static class PermissionExtensions
    {
        /// <summary>
        /// Set at type initialization, so before any update it reports when this class was first
        /// touched.
        /// </summary>
        private static DateTime LastPermissionChangeTime = DateTime.Now;
        public static DateTime GetLastPermissionChangeTime(this Public Public)
        {
            return LastPermissionChangeTime;
        }
        public static void UpdateLastPermissionChangeTime(this Public Public)
        {
            LastPermissionChangeTime = DateTime.Now;
        }
        public static bool Authorize(this Me Me, Misanix.Security.Permissions.IDroit droit)
        {
            // Any principal that is not a MisanixPrincipal, including null, is refused without
            // consulting permissions.
            var principal = Me.Principal as Misanix.Security.Principal.MisanixPrincipal;
            if (principal == null)
                return false;
            return Misanix.Security.Principal.userPermissionExtensions.GetPermission(principal).Authentication(droit);
        }
        public static bool ContainDroit<T>(this Me Me, T right) where T : struct
        {
            // Builds a one-code droit named after the enum's full type name. For example, a right
            // whose integer value is 4 checks code 4 on that type's droit.
            var dr = new Misanix.Security.Permissions.Droit(right.GetType().FullName);
            var ac = new Misanix.Security.Permissions.AccessCode(Convert.ToInt32(right));
            dr.AddAccessCode(ac);
            return Authorize(Me, dr);
        }
        private static Dictionary<Type, string> authorizeTypes = new Dictionary<Type, string>();
        public static IEnumerable<KeyValuePair<Type, string>> SystemRightTypes(this Public Public)
        {
            // Returns the registry dictionary itself, so callers see later registrations.
            return authorizeTypes;
        }
        /// <summary>
        /// 应用启动时注册SystemRightType
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="StartContext"></param>
        public static void RegisterSystemRightType<T>(this IApplicationStartContext StartContext) where T : struct
        {
            Actor.Public.AppendSystemRightType<T>();
        }
        /// <summary>
        /// 明确SystemRight加入到
        /// </summary>
        /// <typeparam name="T">可授权类型</typeparam>
        /// <param name="Public"></param>
        public static void AppendSystemRightType<T>(this Public Public) where T : struct
        {
            var name = Misanix.Common.Core.EnumHelper.EnumName<T>();
            // Types whose EnumHelper.EnumName result is null or empty are not registered.
            // Registering a type again replaces its name.
            if (Misanix.Common.Core.NullHelper.IsNotNullAndEmpty(name))
            {
                authorizeTypes[typeof(T)] = name;
            }
        }

        public static Misanix.Security.Principal.MisanixPrincipal AsMisanixPrincipal(this Me Me)
        {
            if (Misanix.Common.Core.NullHelper.IsNull(Me.Principal) || (Me.Principal is Misanix.Security.Principal.MisanixPrincipal) == false) return null;
            return Me.Principal as Misanix.Security.Principal.MisanixPrincipal;
        }

    }
}
