/*
 * Role service contract returning all team and tree roles, the rights granted to a role, and a
 * user's team role IDs.
 */
using Misanix.Common.Core.Transactions;
using Misanix.Security.Permissions;

namespace Misanix.Security.Permissions
{
    public interface IRoleContract : ITransactionSupport
    {
        TeamRole[] GetAllTeamRoles();
       
        TreeRole[] GetAllTreeRoles();


        IDroit[] GetDroitsByRole(ISecurityRole role);


        string[] GetTeamRoleIDsByUserID(string UserID);
    }
}
