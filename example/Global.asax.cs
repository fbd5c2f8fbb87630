/*
 * Example start-up: maps one action-only route that defaults to Home/Index, then runs
 * ContractFactoryFounder.Start.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Example
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{action}", new { controller = "Home", action = "Index" });
            ContractFactoryFounder.Start();
        }
    }
}
