/*
 * xUnit tests for the security library against the example's in-memory roles: alice is an editor
 * holding Read and Write (codes 1 and 2), and bob is a reader holding only Read (code 1). Tests
 * that need the role contract or ASP.NET hosting run inside HostedApp; the rest build permissions,
 * rights, roles, tickets and tokens directly. Helpers put a signed-in MisanixPrincipal on
 * Thread.CurrentPrincipal and reset it to null afterwards, because outside a request Actor.Me
 * reads the thread principal, and a leftover user would answer the next check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using Example;
using Misanix.Security.Permissions;
using Misanix.Security.Permissions.CAS;
using Misanix.Security.Principal;
using Xunit;

public class SecurityTests
{
    /// <summary>
    /// Context stub whose only working member is a settable User; any other member falls back to
    /// HttpContextBase's defaults, which throw NotImplementedException.
    /// </summary>
    private class UserContext : HttpContextBase
    {
        public override IPrincipal User { get; set; }
    }

    /// <summary>
    /// Exposes the protected AuthorizeCore, so a test can run it for a named user with the thread
    /// principal set for the call and cleared afterwards.
    /// </summary>
    private class CheckedAuthorize : MisanixAuthorizeAttribute
    {
        public bool Check(string user)
        {
            Thread.CurrentPrincipal = SignedIn(user);
            bool authorized = AuthorizeCore(new UserContext { User = Thread.CurrentPrincipal });
            Thread.CurrentPrincipal = null;
            return authorized;
        }
    }

    private class ReadWriteCode : CodeSecurityBaseAttribute
    {
        /// <summary>
        /// Demands the permission when applied; the rights set below are what CreatePermission is
        /// expected to carry.
        /// </summary>
        public ReadWriteCode() : base(SecurityAction.Demand)
        {
            // Read | Write is 3, and the test expects the resulting permission to equal
            // Permission(1, 2).
            SetRight(ExampleRights.Read | ExampleRights.Write);
        }
    }

    private static MisanixPrincipal SignedIn(string user)
    {
        // The user ID and the user name are both the given name, so the ID matches a key of
        // RoleContract's user map, for example "alice" as an editor.
        return new MisanixPrincipal(new MisanixUserModel(new MisanixUser(user, user)) { IsAuthenticated = true });
    }

    private static MisanixPermission Permission(params int[] codes)
    {
        // One permission over the ExampleRights resource with one access code per value; for
        // example Permission(1, 2) is Read plus Write.
        return new MisanixPermission(new Droit(typeof(ExampleRights), codes.Select(c => (IAccessCode)new AccessCode(c)).ToArray()));
    }

    /// <summary>
    /// Returns "granted" or the name of the exception's PermissionError; a null user leaves no
    /// principal at all, and any other exception propagates.
    /// </summary>
    private static string DemandAs(string user, int code)
    {
        Thread.CurrentPrincipal = user == null ? null : SignedIn(user);
        try
        {
            Permission(code).Demand();
            return "granted";
        }
        catch (MisanixPermissionException e)
        {
            return e.PermissionError.ToString();
        }
        finally
        {
            // Runs on every path, so no principal outlives a demand.
            Thread.CurrentPrincipal = null;
        }
    }

    [Fact]
    public void SignInWritesAFormsCookieCarryingTheTicket()
    {
        // Expects the user name, the ticket data built by TicketDataService from the nickname, and
        // a cookie expiry more than nine days ahead after SignIn(true).
        Assert.Equal(new object[] { "carol", "signed in as Carol", true }, HostedApp.Run(() =>
        {
            // SignIn writes its cookie to the current response, so a fake request context must
            // exist first.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
            new MisanixUser("u7", "carol") { NickName = "Carol" }.SignIn(true);
            HttpCookie cookie = HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName];
            HttpContext.Current = null;
            // UserTicket.Build rebuilds the user and the ticket data from the string that
            // FormsAuthentication stored as the ticket's UserData.
            UserTicket ticket = UserTicket.Build(FormsAuthentication.Decrypt(cookie.Value).UserData);
            return new object[] { ticket.User.UserName, ticket.TicketData, cookie.Expires > DateTime.Now.AddDays(9) };
        }));
    }

    [Fact]
    public void TeamRolesGrantTheSignedInUserTheirRights()
    {
        // Authentication looks up alice's held right by the requested right's key, then checks
        // that the requested codes are a subset: {1, 2} of {1, 2} is granted and {4} is not. alice
        // also holds Write and is in editors but not readers.
        Assert.Equal(new[] { true, false, true, true, false }, HostedApp.Run(() =>
        {
            Thread.CurrentPrincipal = SignedIn("alice");
            // Outside a request Actor.Me reads Thread.CurrentPrincipal, so this returns the
            // principal set just above.
            MisanixPrincipal alice = Actor.Me.AsMisanixPrincipal();
            var answers = new[]
            {
                alice.GetPermission().Authentication(new Droit(typeof(ExampleRights), new AccessCode(1), new AccessCode(2))),
                alice.GetPermission().Authentication(new Droit(typeof(ExampleRights), new AccessCode(4))),
                Actor.Me.ContainDroit(ExampleRights.Write),
                alice.IsInRole("editors"),
                alice.IsInRole("readers")
            };
            Thread.CurrentPrincipal = null;
            return answers;
        }));
    }

    [Fact]
    public void RightsOutsideTheUsersRolesOrWithoutASignedInUserAreRefused()
    {
        // bob holds Read but not Write and nothing under "Other.Rights". A GenericPrincipal named
        // alice is refused and is not a MisanixPrincipal, even though alice is an editor, and with
        // no principal there is nothing to convert.
        Assert.Equal(new[] { true, false, false, false, false, true }, HostedApp.Run(() =>
        {
            Thread.CurrentPrincipal = SignedIn("bob");
            var answers = new[]
            {
                Actor.Me.ContainDroit(ExampleRights.Read),
                Actor.Me.ContainDroit(ExampleRights.Write),
                Actor.Me.Authorize(new Droit("Other.Rights", new AccessCode(1))),
                false,
                false,
                false
            };
            // The remaining answers are filled in after the principal changes, since each call
            // reads whatever the thread holds at that moment.
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("alice"), new string[0]);
            answers[3] = Actor.Me.Authorize(new Droit(typeof(ExampleRights), new AccessCode(1)));
            answers[4] = Actor.Me.AsMisanixPrincipal() != null;
            Thread.CurrentPrincipal = null;
            answers[5] = Actor.Me.AsMisanixPrincipal() == null;
            return answers;
        }));
    }

    [Fact]
    public void AuthorizeAttributeParsesItsRequiredRights()
    {
        // The resource key typeof(ExampleRights).FullName is "Example.ExampleRights", the same key
        // the role contract's rights use. "1,2" asks for codes 1 and 2, which alice has and bob,
        // holding only 1, lacks.
        Assert.Equal(new[] { true, false }, HostedApp.Run(() =>
        {
            var attribute = new CheckedAuthorize { ResourceID = typeof(ExampleRights).FullName, RequiredRights = "1,2" };
            return new[] { attribute.Check("alice"), attribute.Check("bob") };
        }));
        // An empty entry in the list already throws while the property is set in the initializer,
        // outside any hosted run.
        Assert.Throws<FormatException>(() => new CheckedAuthorize { RequiredRights = "1,,2" });
    }

    [Fact]
    public void DemandPassesOnlyForAUserHoldingTheRight()
    {
        // alice holds code 2 and is granted, bob lacks it and gets RefuseAccess, and a missing
        // principal gets NonAuthenticate before any right is checked.
        Assert.Equal(new[] { "granted", "RefuseAccess", "NonAuthenticate" },
            HostedApp.Run(() => new[] { DemandAs("alice", 2), DemandAs("bob", 2), DemandAs(null, 1) }));
    }

    [Fact]
    public void PermissionsIntersectUniteAndCompareWithinOneResource()
    {
        // Results below are compared through their ToString text.
        MisanixPermission read = Permission(1), readWrite = Permission(1, 2);
        var other = new MisanixPermission(new Droit("Other.Rights", new AccessCode(1)));
        var all = new MisanixPermission(PermissionState.Unrestricted);
        Assert.True(read.IsSubsetOf(readWrite));
        Assert.False(readWrite.IsSubsetOf(read));
        // Intersecting {1, 2} with {1} leaves {1}, and uniting {1} with {2} gives {1, 2}.
        Assert.Equal(read.ToString(), readWrite.Intersect(read).ToString());
        Assert.Equal(readWrite.ToString(), read.Union(Permission(2)).ToString());
        // Every operation between two different resources, here ExampleRights and "Other.Rights",
        // is expected to throw ArgumentException.
        Assert.Throws<ArgumentException>(() => read.Intersect(other));
        Assert.Throws<ArgumentException>(() => read.IsSubsetOf(other));
        Assert.Throws<ArgumentException>(() => read.Union(other));
        // The unrestricted permission contains every restricted one. Intersecting with it returns
        // the other operand's rights, and both a union with it and a copy of it stay unrestricted.
        Assert.True(read.IsSubsetOf(all));
        Assert.False(all.IsSubsetOf(read));
        Assert.Equal(read.ToString(), all.Intersect(read).ToString());
        Assert.True(((MisanixPermission)read.Union(all)).IsUnrestricted());
        Assert.True(((MisanixPermission)all.Copy()).IsUnrestricted());
    }

    [Fact]
    public void PermissionXmlRoundTripsAndRejectsBadInput()
    {
        var copy = new MisanixPermission(PermissionState.None);
        // ToXml and then FromXml into an empty permission reproduces the same text, and Copy keeps
        // it.
        copy.FromXml(Permission(1, 2).ToXml());
        Assert.Equal(Permission(1, 2).ToString(), copy.ToString());
        Assert.Equal(copy.ToString(), copy.Copy().ToString());
        // FromXml is expected to refuse null, an element with another tag name, and an unsupported
        // version.
        Assert.Throws<ArgumentNullException>(() => copy.FromXml(null));
        Assert.Throws<ArgumentException>(() => copy.FromXml(new SecurityElement("OtherPermission")));
        // ToString renders the permission as XML, so replacing version="1" with version="2" in
        // that text yields an element that FromXml must reject.
        Assert.Throws<ArgumentException>(() => copy.FromXml(SecurityElement.FromString(copy.ToString().Replace("version=\"1\"", "version=\"2\""))));
        // Loading an unrestricted element turns the previously restricted copy unrestricted.
        copy.FromXml(new MisanixPermission(PermissionState.Unrestricted).ToXml());
        Assert.True(copy.IsUnrestricted());
    }

    [Fact]
    public void CodeSecurityAttributeDemandsTheFlagsItWasGiven()
    {
        Assert.Equal(Permission(1, 2).ToString(), new ReadWriteCode().CreatePermission().ToString());
        // Unrestricted = true is expected to make CreatePermission unrestricted despite the rights
        // set in the constructor.
        Assert.True(((MisanixPermission)new ReadWriteCode { Unrestricted = true }.CreatePermission()).IsUnrestricted());
    }

    [Fact]
    public void DroitsCompareByKeyAndCodeValues()
    {
        var droit = new Droit("r", new AccessCode(1), new AccessCode(2), new AccessCode(1));
        // The duplicate code 1 is kept once, so the count is 2.
        Assert.Equal(2, droit.AccessCodes.Count);
        // {2} is a subset of {1, 2}, while {2, 4} is not, because code 4 is missing.
        Assert.True(new Droit("r", new AccessCode(2)).IsSubsetOf(droit));
        Assert.False(new Droit("r", new AccessCode(2), new AccessCode(4)).IsSubsetOf(droit));
        // Code order does not affect equality, but the resource key does.
        Assert.Equal(droit, new Droit("r", new AccessCode(2), new AccessCode(1)));
        Assert.NotEqual(droit, new Droit("s", new AccessCode(1), new AccessCode(2)));
        Assert.Equal(droit, droit.Copy());
        droit.RemoveAccessCode(new AccessCode(1));
        Assert.False(droit.Contains(new AccessCode(1)));
        // Copying a generic AccessCode keeps its value, 7.
        Assert.Equal(7, new AccessCode<int>(7).Copy().CodeValue);
    }

    [Fact]
    public void RoleCollectionsMergeAndRemoveCodesPerResource()
    {
        var role = new TeamRole("editors", "Editors");
        var added = new Droit("r", new AccessCode(1));
        role.AddDroit(added);
        // Rights under the same key merge their codes: "r" collects 1 and then 2, and "s" stays
        // separate, giving two keys in all.
        role.AddDroit(new[] { new Droit("r", new AccessCode(2)), new Droit("s", new AccessCode(1)) });
        // The test expects code 9, added afterwards to the object passed in, to be absent from
        // role["r"].
        added.AddAccessCode(new AccessCode(9));
        Assert.Equal(new Droit("r", new AccessCode(1), new AccessCode(2)), role["r"]);
        // Removal takes away only the listed codes, so {2} remains under "r".
        role.RemoveDroit(new Droit("r", new AccessCode(1)));
        Assert.Equal(new Droit("r", new AccessCode(2)), role["r"]);
        Assert.Equal(2, role.DriotCollection.Count());
        // Roles compare by ID; the differing display name does not matter.
        Assert.Equal(new TeamRole("editors", "Other name"), role);
    }

    [Fact]
    public void TreeRolesInheritTheirAncestorsRightsAndMembership()
    {
        var root = new TreeRole("a", "A");
        root.AddDroit(new Droit("r", new AccessCode(1)));
        // _parent is set directly, building the chain leaf c to b to a.
        var middle = new TreeRole("b", "B") { _parent = root };
        middle.AddDroit(new Droit("s", new AccessCode(2)));
        var leaf = new TreeRole("c", "C") { _parent = middle };
        leaf.AddDroit(new Droit("r", new AccessCode(3)));
        // ColligateDroits merges the chain. "r" gets 1 from a and 3 from c, and "s" gets 2 from b,
        // while middle has no "r" of its own.
        IDroit[] rights = leaf.ColligateDroits().ToArray();
        Assert.Contains(new Droit("r", new AccessCode(1), new AccessCode(3)), rights);
        Assert.Contains(new Droit("s", new AccessCode(2)), rights);
        Assert.Null(middle["r"]);
        // After a drops code 1, the leaf's merged "r" holds only 3, so ancestors are read at the
        // time of the call.
        root.RemoveDroit(new Droit("r", new AccessCode(1)));
        Assert.Contains(new Droit("r", new AccessCode(3)), leaf.ColligateDroits());
        // A role is in each of its ancestors' roles, but a root is not in its descendant's role.
        Assert.True(leaf.IsInRole("a"));
        Assert.False(root.IsInRole("c"));
    }

    [Fact]
    public void TicketRoundTripsUserAndDataThroughItsString()
    {
        var user = new MisanixUser("u1", "bob") { RoleValue = 3, State = 1, OpenID = "o", EMail = "e@x", NickName = "B#ob" };
        // The expected values show "#" removed from the nickname and the ticket data ("B#ob"
        // becomes "Bob" and "d#1" becomes "d1"), matching the "#"-separated string.
        UserTicket ticket = UserTicket.Build(new UserTicket { User = user, TicketData = "d#1" }.ToString());
        Assert.Equal(new object[] { 3, "u1", "bob", 1, "o", "e@x", "Bob", "d1" }, new object[] { ticket.User.RoleValue, ticket.User.UserID,
            ticket.User.UserName, ticket.User.State, ticket.User.OpenID, ticket.User.EMail, ticket.User.NickName, ticket.TicketData });
        // A string cut to six fields yields no user, and one with seven fields yields a user but
        // no ticket data.
        Assert.Null(UserTicket.Build("1#u1#bob#0#o#e").User);
        Assert.Null(UserTicket.Build("1#u1#bob#0#o#e#n").TicketData);
    }

    [Fact]
    public void UserModelNamesTheIdentityAndTokensExpireAfterTheirTime()
    {
        IIdentity identity = new MisanixUserModel(new MisanixUser("u1", "bob"));
        // The identity's Name is the user name, "bob", not the ID.
        Assert.Equal("bob", identity.Name);
        // A token whose Expire lies a minute in the past is out of time, and one a minute ahead is
        // not.
        Assert.True(new PasswordToken { Expire = DateTime.Now.AddMinutes(-1) }.IsOutTime);
        Assert.False(new PasswordToken { Expire = DateTime.Now.AddMinutes(1) }.IsOutTime);
    }

    [Fact]
    public void RightTypesRegisterOnlyEnumsAndTheChangeTimeMoves()
    {
        new ExampleStart().PreStart();
        // int is not an enum, so it is expected to be left out, while ExampleRights is listed
        // under its type name.
        Actor.Public.AppendSystemRightType<int>();
        Assert.Contains(new KeyValuePair<Type, string>(typeof(ExampleRights), "ExampleRights"), Actor.Public.SystemRightTypes());
        Assert.DoesNotContain(Actor.Public.SystemRightTypes(), t => t.Key == typeof(int));
        DateTime before = Actor.Public.GetLastPermissionChangeTime();
        // The 20 ms pause lets the clock advance, so the updated change time is strictly later.
        Thread.Sleep(20);
        Actor.Public.UpdateLastPermissionChangeTime();
        Assert.True(Actor.Public.GetLastPermissionChangeTime() > before);
    }
}
