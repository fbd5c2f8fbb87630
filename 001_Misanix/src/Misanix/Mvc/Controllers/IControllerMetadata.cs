/*
 * Describes a controller by its name and its area.
 */
namespace Misanix.Mvc.Controllers
{
    public interface IControllerMetadata
    {
        string Name { get; }

        string Area { get; }
    }
}
