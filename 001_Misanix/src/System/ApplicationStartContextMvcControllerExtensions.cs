/*
 * Lets application start-up register a factory for MVC action filters, kept in a static field.
 */
using Misanix.Common.Core;
using System.Web.Mvc;
using System.ComponentModel.Composition;

namespace System
{
    public static class ApplicationStartContextMvcControllerExtensions
    {
        internal static Func<IActionFilter> ActionFilterBuilder;

        public static void SetMvcControllerFilter(this IApplicationStartContext StartContext, Func<IActionFilter> FilterBuilder)
        {
            // Each call replaces the earlier factory; StartContext is unused.
            ActionFilterBuilder = FilterBuilder;
        }
    }
}
