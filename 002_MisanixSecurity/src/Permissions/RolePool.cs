/*
 * Static cache of team roles loaded through the IRoleContract provider. It is built once when the
 * class is first used and is read by GetTeamRolesByUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Misanix.Security.Permissions
{
    internal static class RolePool
    {
        private static Dictionary<string, TeamRole> teamRoles;
        private static Dictionary<string, TreeRole> treeRoles;
        static RolePool()
        {
            teamRoles = new Dictionary<string, TeamRole>();
            treeRoles = new Dictionary<string, TreeRole>();
            InitTeamRolePool();
            InitTreeRolePool();
        }
        public static void InitTeamRolePool()
        {
            var roleContract = Actor.Public.BuildContractProvider<IRoleContract>();
            if (roleContract != null)
            {
                // The cache is cleared only when a provider exists, so a missing provider leaves
                // the earlier roles in place. Roles that share an ID overwrite earlier ones.
                teamRoles.Clear();
                var rs = roleContract.GetAllTeamRoles();
                foreach (var item in rs)
                {
                    item.AddDroit(roleContract.GetDroitsByRole(item));
                    teamRoles[item.ID] = item;
                }
            }
        }
        public static void InitTreeRolePool() {}
        public static TreeRole GetTreeRolesByUser(string UserID)
        {
            return null;
        }
        public static TeamRole[] GetTeamRolesByUser(string UserID)
        {
            var roleContract = Actor.Public.BuildContractProvider<IRoleContract>();
            if (roleContract != null)
            {
                var trs = new List<TeamRole>();
                // Role IDs come from the provider on each call but the roles come from the cache,
                // so IDs not loaded by InitTeamRolePool are skipped silently. A null result means
                // there is no provider.
                var ids = roleContract.GetTeamRoleIDsByUserID(UserID);
                foreach (var id in ids)
                {
                    TeamRole tr;
                    if (teamRoles.TryGetValue(id, out tr))
                    {
                        trs.Add(tr);
                    }
                }
                return trs.ToArray();
            }
            return null;
        }
    }
}
