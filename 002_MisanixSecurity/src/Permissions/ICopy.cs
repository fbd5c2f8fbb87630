/*
 * Produces a T copy; the access codes shown return new instances.
 */
namespace Misanix.Security.Permissions
{
    public interface ICopy<T>
    {
        T Copy();
    }
}
