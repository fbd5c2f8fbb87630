/*
 * Integer-valued access code that can produce a copy of itself.
 */
namespace Misanix.Security.Permissions
{
    public interface IAccessCode : ICopy<IAccessCode>
    {
        int CodeValue { get; }
    }
}
