/*
 * The signed-in user as a .NET IPrincipal, carrying the ticket data that the ticket data services
 * built at sign-in. Role membership is asked of the user's team roles.
 */
using System;
using System.Security.Principal;
using Misanix.Security.Permissions;

namespace Misanix.Security.Principal
{
    [Serializable]
    public class MisanixPrincipal : IPrincipal
    {
        private MisanixUserModel _identity;
        private string _ticketData;

        public MisanixPrincipal(MisanixUserModel identity)
        {
            _identity = identity;
        }

        public IIdentity Identity { get { return _identity; } }

        public string TicketData { get { return _ticketData; } set { _ticketData = value; } }

        public bool IsInRole(string roleId)
        {
            TeamRole[] roles = RolePool.GetTeamRolesByUser(_identity.Entity.UserID);
            if (roles != null)
            {
                foreach (TeamRole role in roles)
                {
                    if (role.ID == roleId) return true;
                }
            }
            return false;
        }
    }
}
