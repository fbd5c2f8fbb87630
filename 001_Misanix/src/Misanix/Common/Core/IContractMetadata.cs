namespace Misanix.Common.Core
{
    /// <summary>
    /// MEF metadata view of an export's ExportMetadata("ProviderName", ...).
    /// </summary>
    public interface IContractMetadata
    {
        string ProviderName { get; }
    }
}
