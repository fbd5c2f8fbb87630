/*
 * Versioned factory whose Build call produces an instance of T.
 */
namespace Misanix.Common.Core
{
    public interface IContractFactory<T> : IContractVersion
    {
        T Build();
    }
}
