/*
 * Empty marker interface for processes built by exported contract factories.
 */
namespace Misanix.Common.Data
{
    public interface IEntityRequestProcess
    {
    }
}
