/*
 * Renders a given markup string only when a named flag is in the controller's ViewBag flag list,
 * matched case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

using Misanix.Common.Core;

using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;

namespace Misanix.Mvc.Html
{
    public static class MenuFlagHelperExtensions
    {
        public static MvcHtmlString MenuFlag(this HtmlHelper htmlHelper, string MenuFlag, string OutHtml)
        {
            string Out = string.Empty;
            // A missing ViewBag entry casts to null, but a value of another type throws here.
            List<string> MenuFlags = (List<string>)htmlHelper.ViewContext.Controller.ViewBag._misanixMvcMenuFlag;

            if (MenuFlags.IsNotNullAndEmpty() && MenuFlags.Contains(MenuFlag, StringComparer.OrdinalIgnoreCase))
            {
                Out = OutHtml;
            }
            // MvcHtmlString marks the output as already encoded, so OutHtml is written unescaped.
            return MvcHtmlString.Create(Out); 
        }

    }
}
