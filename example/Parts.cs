/*
 * The example application's own parts, each exported where the library imports it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Common;
using System.Linq;
using System.Web.Mvc;
using Misanix.Common.Core;
using Misanix.Common.Core.Transactions;
using Misanix.Common.Data;
using Misanix.Security.Permissions;
using Misanix.Security.Principal;

namespace Example
{
    /// <summary>
    /// [Flags] lets Read | Write = 3 carry both rights, and EnumHelper.Parse splits that value back
    /// into 1 and 2.
    /// </summary>
    [Flags]
    [RightFlag(typeof(ExampleRights), "read", "write")]
    public enum ExampleRights
    {
        Read = 1,
        Write = 2
    }

    /// <summary>Grants ExampleRights.Write, as a SimpleAuthorizeBaseAttribute subclass.</summary>
    public class WriteRightAttribute : SimpleAuthorizeBaseAttribute
    {
        public WriteRightAttribute()
        {
            // The right is fixed in the constructor, so [WriteRight] needs no arguments where it
            // is used.
            SetRight(ExampleRights.Write);
        }
    }

    public interface IGreeting
    {
        string Text { get; }
    }

    public class Greeting : IGreeting
    {
        public string Text { get; set; }
    }

    /// <summary>In-memory team roles: editors may read and write, readers may read.</summary>
    public class RoleContract : TransactionSupportBase, IRoleContract, IContractFactory<IRoleContract>
    {
        /// <summary>
        /// Static user-to-role map: alice is an editor and bob a reader, and a user who is not
        /// listed gets no roles.
        /// </summary>
        private static readonly Dictionary<string, string[]> UserRoles = new Dictionary<string, string[]>
        {
            { "alice", new[] { "editors" } },
            { "bob", new[] { "readers" } }
        };

        public float ContractVersion { get { return 1.0f; } }

        /// <summary>
        /// The contract is its own factory, so every Build call returns this same instance.
        /// </summary>
        public IRoleContract Build() { return this; }

        /// <summary>
        /// Returns no connection; the in-memory roles never need one.
        /// </summary>
        public override DbConnection CreateConnection() { return null; }

        public TeamRole[] GetAllTeamRoles()
        {
            // A new array with two new roles is built on each call; there are no tree roles.
            return new[] { new TeamRole("editors", "Editors"), new TeamRole("readers", "Readers") };
        }

        public TreeRole[] GetAllTreeRoles() { return new TreeRole[0]; }

        public IDroit[] GetDroitsByRole(ISecurityRole role)
        {
            // Rights depend only on the role ID. "editors" gets Read|Write (3), and any other
            // role, "readers" included, gets Read (1).
            ExampleRights rights = role.ID == "editors" ? ExampleRights.Read | ExampleRights.Write : ExampleRights.Read;
            // Parse yields each flag set in the value, and each flag's int becomes one access
            // code; for example 3 gives codes 1 and 2, all placed in one Droit keyed by the
            // ExampleRights type.
            IAccessCode[] codes = EnumHelper.Parse(rights).Select(r => (IAccessCode)new AccessCode((int)r)).ToArray();
            return new IDroit[] { new Droit(typeof(ExampleRights), codes) };
        }

        public string[] GetTeamRoleIDsByUserID(string UserID)
        {
            string[] roles;
            // An unknown user ID yields an empty array rather than null.
            return UserRoles.TryGetValue(UserID, out roles) ? roles : new string[0];
        }
    }

    /// <summary>
    /// Exported as a contract founder under provider "example"; its two Plugin methods fill the
    /// pools passed to them.
    /// </summary>
    [Export(typeof(IContractFounder))]
    [ExportMetadata("ProviderName", "example")]
    public class ExampleFounder : ContractFounderBase
    {
        public override void PluginContract(Dictionary<Type, object> MEFPool)
        {
            // The indexer replaces any earlier entry under the role contract's factory type.
            MEFPool[typeof(IContractFactory<IRoleContract>)] = new RoleContract();
        }

        public override void PluginManyContract(Dictionary<Type, Dictionary<string, object>> MEFManyPool)
        {
            // Adds the greeting to the IGreeting sub-pool under the name "hello".
            PluginNameContract<IGreeting>("hello", new Greeting { Text = "hello from the named contract" }, MEFManyPool);
        }
    }

    /// <summary>
    /// Exported as an application start part with provider "example"; it is also the context the
    /// start-up extensions are called on.
    /// </summary>
    [Export(typeof(IApplicationStart))]
    [ExportMetadata("ProviderName", "example")]
    public class ExampleStart : IApplicationStart, IApplicationStartContext
    {
        public float ContractVersion { get { return 1.0f; } }

        public void PreStart()
        {
            // Registers ExampleRights as a system right type during PreStart.
            this.RegisterSystemRightType<ExampleRights>();
        }

        public void Start()
        {
            // Passes a lambda that creates a new MenuFlagFilter each time it is invoked.
            this.SetMvcControllerFilter(() => new MenuFlagFilter());
        }
    }

    /// <summary>Puts the names of the rights the current user holds into ViewBag._misanixMvcMenuFlag.</summary>
    public class MenuFlagFilter : IActionFilter
    {
        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Tests Read and Write against the current user and stores the names of those held. An
            // editor gets ["Read", "Write"] and a reader ["Read"].
            filterContext.Controller.ViewBag._misanixMvcMenuFlag = Enum.GetValues(typeof(ExampleRights)).Cast<ExampleRights>()
                .Where(r => Actor.Me.ContainDroit(r)).Select(r => r.ToString()).ToList();
        }

        /// <summary>
        /// Nothing is done after the action has run.
        /// </summary>
        public void OnActionExecuted(ActionExecutedContext filterContext) { }
    }

    public class TicketDataService : ITicketDataService
    {
        public bool BuildTicketData(MisanixUser user, out string TicketData)
        {
            // Always reports success; the ticket data comes only from the nickname, for example
            // "signed in as Carol".
            TicketData = "signed in as " + user.NickName;
            return true;
        }
    }

    /// <summary>
    /// Exported under the ITicketDataService factory contract with provider "example"; each Build
    /// returns a new service.
    /// </summary>
    [Export(typeof(IContractFactory<ITicketDataService>))]
    [ExportMetadata("ProviderName", "example")]
    public class TicketDataServiceFactory : IContractFactory<ITicketDataService>
    {
        public float ContractVersion { get { return 1.0f; } }

        public ITicketDataService Build() { return new TicketDataService(); }
    }

    /// <summary>
    /// Empty process, built by the factory below under provider name "Orders".
    /// </summary>
    public class OrdersProcess : IEntityRequestProcess
    {
    }

    [Export(typeof(IContractFactory<IEntityRequestProcess>))]
    [ExportMetadata("ProviderName", "Orders")]
    public class OrdersProcessFactory : IContractFactory<IEntityRequestProcess>
    {
        /// <summary>
        /// Each Build call returns a new OrdersProcess.
        /// </summary>
        public float ContractVersion { get { return 1.0f; } }

        public IEntityRequestProcess Build() { return new OrdersProcess(); }
    }
}
