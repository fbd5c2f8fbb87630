/*
 * Empty marker interface that the Entity base class implements.
 */
namespace Misanix.Common.Core
{
    public interface IEntity
    {
    }
}
