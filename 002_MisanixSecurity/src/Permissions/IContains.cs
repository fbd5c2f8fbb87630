/*
 * Membership test that accepts any object, without a type parameter.
 */
namespace Misanix.Security.Permissions
{
    public interface IContains
    {
        bool Contains(object obj);
    }
}
