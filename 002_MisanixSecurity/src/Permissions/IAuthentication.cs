/*
 * Contract giving a yes or no answer for a given IDroit.
 */
namespace Misanix.Security.Permissions
{
    public interface IAuthentication
    {
        bool Authentication(IDroit DroitResource);
    }
}
