/*
 * The rights a user holds: the merged rights of the user's team roles. Authentication grants a
 * right when the user holds a right under the same key with every one of its codes.
 */
using System;

namespace Misanix.Security.Permissions
{
    [Serializable]
    public class UserPermission : DroitCollection, IAuthentication
    {
        public UserPermission(string userId, string userName)
        {
            TeamRole[] roles = RolePool.GetTeamRolesByUser(userId);
            if (roles != null)
            {
                foreach (TeamRole role in roles)
                    AddDroit(role.DriotCollection);
            }
        }

        public bool Authentication(IDroit DroitResource)
        {
            IDroit held = this[DroitResource.Guid];
            return held != null && DroitResource.IsSubsetOf(held);
        }
    }
}
