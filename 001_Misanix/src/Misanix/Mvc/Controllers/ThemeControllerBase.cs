/*
 * MVC controller base whose Execute override only hands the request context to the standard
 * Controller execution.
 */
namespace Misanix.Mvc.Controllers
{
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;

    using System.Security.Principal;


    using Misanix.Common.Core;

    public class ThemeControllerBase : Controller
    {
        protected override void Execute(RequestContext requestContext)
        {
 	        base.Execute(requestContext);
        }
    }
}
