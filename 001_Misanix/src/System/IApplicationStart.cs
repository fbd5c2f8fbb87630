/*
 * Startup hook run in two phases: PreStart on all hooks, then Start.
 */
using Misanix.Common.Core;

namespace System
{
    public interface IApplicationStart : IContractVersion
    {
        void PreStart();
        void Start();
    }
}
