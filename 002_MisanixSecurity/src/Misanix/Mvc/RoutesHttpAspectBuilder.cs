/*
 * Exports a factory to MEF composition under the provider name "_misanixRoutes" with contract
 * version 1.0, and each Build call returns a new RoutesHttpAspect.
 */
using Misanix.Common.HttpAspects;
using Misanix.Common.Core;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using Misanix.Security.Permissions;

namespace Misanix.Mvc
{
    [Export(typeof(IContractFactory<IHttpAspect>))]
    [ExportMetadata("ProviderName", "_misanixRoutes")]
    public class RoutesHttpAspectBuilder : IContractFactory<IHttpAspect>, IContractVersion
    {

        public float ContractVersion
        {
            get { return 1.0f; }
        }

        public IHttpAspect Build()
        {
            return new RoutesHttpAspect();
        }
    }
}
