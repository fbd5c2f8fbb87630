/*
 * Exposes a contract's version as a single-precision float number.
 */
namespace Misanix.Common.Core
{
    public interface IContractVersion
    {
        float ContractVersion { get; }
    }
}
