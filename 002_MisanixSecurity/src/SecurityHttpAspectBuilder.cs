/*
 * Exposes SecurityHttpAspect to MEF composition under the provider name "_misanixAuthentication",
 * with contract version 1.0 and a new aspect on each Build call.
 */
using System.ComponentModel.Composition;
using Misanix.Common.Core;
using Misanix.Common.Events;
using Misanix.Common.HttpAspects;

namespace Misanix.Security
{
    [Export(typeof(IContractFactory<IHttpAspect>))]
    [ExportMetadata("ProviderName", "_misanixAuthentication")]
    public class SecurityHttpAspectBuilder:IContractFactory<IHttpAspect>
    {
        public float ContractVersion
        {
            get { return 1.0f; }
        }
        public IHttpAspect Build()
        {
            return new SecurityHttpAspect();
        }
    }
}
