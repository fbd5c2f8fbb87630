/*
 * Adds Public extensions that wrap HttpContext.Current and match it against the global route
 * table, giving the area name, a UrlHelper, or whether any route matches.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

using Misanix.Mvc.Controllers;
using Misanix.Common.Core;

namespace System
{
    public static class AreaExtensions
    {

        public static string GetAreaName(this Public Public)
        {
            HttpContextWrapper NewHttpContext = new HttpContextWrapper(HttpContext.Current);
            // When no route matches, GetRouteData returns null and the area name comes back empty.
            return AreaHelpers.GetAreaName(RouteTable.Routes.GetRouteData(NewHttpContext));
        }

        public static UrlHelper Url(this Public Public)
        {
            HttpContextWrapper NewHttpContext = new HttpContextWrapper(HttpContext.Current);
            return new UrlHelper(new RequestContext(NewHttpContext, RouteTable.Routes.GetRouteData(NewHttpContext)));
        }

        public static bool CanRoute(this Public Public)
        {
            HttpContextWrapper NewHttpContext = new HttpContextWrapper(HttpContext.Current);
            // True only when some registered route matches the current request.
            return RouteTable.Routes.GetRouteData(NewHttpContext).IsNotNull();
        }
    }
}
