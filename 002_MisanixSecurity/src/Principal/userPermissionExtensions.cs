/*
 * Gives an MisanixPrincipal its UserPermission, which is built from the identity's user ID and
 * name. The call passes a fixed key, a factory and a two-hour span to Me.GetCached.
 */
namespace Misanix.Security.Principal
{
    using Misanix.Common.Core.Transactions;
    using Misanix.Security.Permissions;
    using System;

    public static class userPermissionExtensions
    {
        public static UserPermission GetPermission(this MisanixPrincipal Principal)
        {
            return Me.GetCached<UserPermission>("_misanix.security.userpermission", delegate {
                // The as-cast gives null when the identity is not an MisanixUserModel.
                MisanixUserModel identity = Principal.Identity as MisanixUserModel;
                return new UserPermission(identity.Entity.UserID.ToString(), identity.Entity.UserName);
            }, TimeSpan.FromHours(2.0));
        }
    }
}
