/*
 * Access code holding a value of T, with copy support.
 */
namespace Misanix.Security.Permissions
{
    public interface IAccessCode<T> : ICopy<IAccessCode<T>>
    {
        T CodeValue { get; }
    }
}
