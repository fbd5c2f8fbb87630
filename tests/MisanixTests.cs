/*
 * xUnit tests for the core library and the example. They cover contract pools filled by a founder,
 * area names read from routes, route helpers run in the hosted application, the menu-flag HTML
 * helper and section equality. Tests that need HttpContext or routing go through HostedApp, where
 * the static RouteTable and HttpContext.Current are shared. The assembly attribute turns parallel
 * runs off so that tests never touch that shared state at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Example;
using Misanix.Common.Core;
using Misanix.Mvc;
using Misanix.Mvc.Controllers;
using Misanix.Mvc.Html;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MisanixTests
{
    /// <summary>
    /// Minimal metadata, so a test can build a Lazy export without a MEF container.
    /// </summary>
    private class Metadata : IContractMetadata
    {
        public string ProviderName { get; set; }
    }

    [Fact]
    public void FounderPutsNamedAndLazyContractsIntoOneSubPoolPerType()
    {
        var pool = new Dictionary<Type, Dictionary<string, object>>();
        var founder = new ExampleFounder();
        // Name "a" is set twice. The second PluginNameContract call replaces the first inside the
        // string sub-pool, and the lazy export lands beside it under its metadata name "b".
        founder.PluginNameContract("a", "first", pool);
        founder.PluginLazyContract(new[] { new Lazy<string, IContractMetadata>(() => "second", new Metadata { ProviderName = "b" }) }, pool);
        founder.PluginNameContract("a", "replaced", pool);
        Assert.Equal(new Dictionary<string, object> { { "a", "replaced" }, { "b", "second" } }, pool[typeof(string)]);
    }

    [Fact]
    public void AreaNameComesFromTheRouteDataOrItsRoute()
    {
        var route = new Route("admin/{action}", new MvcRouteHandler()) { DataTokens = new RouteValueDictionary { { "area", "admin" } } };
        // A route's own "area" data token is used when the RouteData carries none.
        Assert.Equal("admin", AreaHelpers.GetAreaName(route));
        Assert.Equal("admin", AreaHelpers.GetAreaName(new RouteData(route, new MvcRouteHandler())));
        // A token on the RouteData wins over its route's token: "shop" beats "admin". No area
        // gives null, and a null RouteData gives the empty string.
        Assert.Equal("shop", AreaHelpers.GetAreaName(new RouteData(route, new MvcRouteHandler()) { DataTokens = { { "area", "shop" } } }));
        Assert.Null(AreaHelpers.GetAreaName(new Route("x", new MvcRouteHandler())));
        Assert.Equal(string.Empty, AreaHelpers.GetAreaName((RouteData)null));
    }

    [Fact]
    public void PublicHelpersRouteTheCurrentRequest()
    {
        // The lambda runs in the hosted domain and returns only strings and booleans, so just that
        // array crosses back.
        Assert.Equal(new object[] { "admin", true, "/admin/edit", false }, HostedApp.Run(() =>
        {
            // The route goes into the hosted domain's global table and stays there for any later
            // test run in that domain.
            RouteTable.Routes.Add(new Route("admin/{action}", new MvcRouteHandler()) { DataTokens = new RouteValueDictionary { { "area", "admin" } } });
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("admin/list", "", TextWriter.Null));
            // "admin/list" matches the admin route, so the area is "admin", CanRoute is true, and
            // Url().Action("edit") keeps the area prefix: "/admin/edit".
            var routed = new object[] { Actor.Public.GetAreaName(), Actor.Public.CanRoute(), Actor.Public.Url().Action("edit"), null };
            // CanRoute is expected to be false for "shop/cart/list".
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("shop/cart/list", "", TextWriter.Null));
            routed[3] = Actor.Public.CanRoute();
            // The request context is cleared so it does not leak into later hosted tests.
            HttpContext.Current = null;
            return routed;
        }));
    }

    [Fact]
    public void MenuFlagWritesHtmlOnlyForAFlagTheViewBagHolds()
    {
        var controller = new HomeController();
        var html = new HtmlHelper(new ViewContext { Controller = controller }, new ViewUserControl());
        // With no flags in the ViewBag the helper writes nothing. Once the list holds "Admin", the
        // name "admin" matches it regardless of case, while "shop" still writes nothing.
        Assert.Equal("", html.MenuFlag("admin", "<a/>").ToString());
        controller.ViewBag._misanixMvcMenuFlag = new List<string> { "Admin" };
        Assert.Equal("<a/>", html.MenuFlag("admin", "<a/>").ToString());
        Assert.Equal("", html.MenuFlag("shop", "<a/>").ToString());
    }

    [Fact]
    public void SectionsMatchAndHashByNameIgnoringCase()
    {
        var admin = new AppSection { SectionName = "Admin", Title = "one" };
        var same = new AppSection { SectionName = "ADMIN", Title = "two" };
        // Equality and hash code depend on SectionName alone, ignoring case: the titles differ,
        // yet "Admin" and "ADMIN" are equal.
        Assert.Equal(admin, same);
        Assert.Equal(admin.GetHashCode(), same.GetHashCode());
        Assert.NotEqual(admin, new AppSection { SectionName = "Shop" });
    }
}
