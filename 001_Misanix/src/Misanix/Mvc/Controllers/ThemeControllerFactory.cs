/*
 * MEF-exported subclass of MVC's default controller factory, with an empty body.
 */
using System.ComponentModel.Composition;
using System.Web.Mvc;

namespace Misanix.Mvc.Controllers
{
    [Export]
    public class ThemeControllerFactory : DefaultControllerFactory
    {
    }
}
