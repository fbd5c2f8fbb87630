/*
 * Membership test typed to values of T.
 */
namespace Misanix.Security.Permissions
{
    public interface IContains<T>
    {
        bool Contains(T obj);
    }
}
