/*
 * Example controller. Index is open to everyone. SignIn signs in a user whose ID and user name are
 * both the given name and whose nickname is that name in upper case. Edit and Write are each
 * guarded by a right attribute: Edit names its resource and codes as strings, and Write uses a
 * typed flag.
 */
using System.Web.Mvc;
using Misanix.Mvc.Controllers;
using Misanix.Security.Permissions;
using Misanix.Security.Principal;

namespace Example
{
    public class HomeController : ThemeControllerBase
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult SignIn(string user)
        {
            new MisanixUser(user, user) { NickName = user.ToUpper() }.SignIn(false);
            return Content("signed in " + user);
        }

        [MisanixAuthorize(ResourceID = "Example.ExampleRights", RequiredRights = "1,2")]
        public ActionResult Edit()
        {
            return Content("edit allowed");
        }

        [WriteRight]
        public ActionResult Write()
        {
            return Content("write allowed");
        }
    }
}
