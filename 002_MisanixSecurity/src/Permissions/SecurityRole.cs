/*
 * Role interface with an ID, a description and a RoleType. The role types are numbered 1 and 2, so
 * the default value zero matches no member.
 */
namespace Misanix.Security.Permissions
{
    using Misanix.Common.Core;

    public interface ISecurityRole : IEntity, IPersistenceState
    {

        string ID { get; }

        RoleType RoleType { get; }

        string RoleDescription { get; }
    }

    [EnumStrings(typeof(RoleType), new string[] { "团体角色", "树角色" })]
    public enum RoleType
    {
        TeamRole = 1,
        TreeRole = 2
    }
}
