/*
 * Subclass of MVC's Razor view engine that overrides nothing of its own.
 */
using System.Web.Mvc;

namespace Misanix.Mvc.Views
{
    public class RazorThemeViewEngine : RazorViewEngine
    {
    }
}
