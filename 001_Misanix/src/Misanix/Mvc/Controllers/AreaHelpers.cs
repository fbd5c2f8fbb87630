/*
 * Finds the MVC area name for route data by checking its "area" data token first, then falling
 * back to the route itself, which reports an area through IRouteWithArea or through the "area"
 * data token of a plain Route.
 */
namespace Misanix.Mvc.Controllers
{
    using System.Web.Routing;
    using System.Web.Mvc;
    using Misanix.Common.Core;
    
    public static class AreaHelpers
    {
        public static string GetAreaName(RouteBase route)
        {
            var areaRoute = route as IRouteWithArea;
            if (areaRoute != null)
            {
                return areaRoute.Area;
            }

            var castRoute = route as Route;
            if (castRoute != null && castRoute.DataTokens != null)
            {
                return castRoute.DataTokens["area"] as string;
            }

            return null;
        }

        public static string GetAreaName(RouteData routeData)
        {
            // Route data that fails this check gives an empty string, but a route with no area
            // gives null.
            if (routeData.IsNull()) return string.Empty;

            object area;
            if (routeData.DataTokens.TryGetValue("area", out area))
            {
                return area as string;
            }

            return GetAreaName(routeData.Route);
        }
    }
}
