/*
 * Fills a subclass's MEF imports from an aggregate catalog. The catalog holds the assemblies in
 * the folder that MapPath resolves for "~/bin", followed by any catalogs the caller passes.
 * Compose builds a new container on each call and composes this instance into it, so the imports
 * stay unset until Compose has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Web.Hosting;

namespace Misanix.Common.Composition
{
    /// <summary>
    /// Fills the subclass's imports from the application's bin folder and any further catalogs.
    /// </summary>
    public abstract class MEFContainerBase
    {
        public void Compose()
        {
            // A null list means only the bin folder's catalog is searched.
            Compose(null);
        }

        public void Compose(IEnumerable<ComposablePartCatalog> catalogs)
        {
            AggregateCatalog catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new DirectoryCatalog(MapPath("~/bin")));
            if (catalogs != null)
            {
                foreach (ComposablePartCatalog item in catalogs)
                {
                    catalog.Catalogs.Add(item);
                }
            }
            // Passing this as the part fills the imports declared on the derived type as well.
            new CompositionContainer(catalog).ComposeParts(this);
        }

        protected virtual string MapPath(string virtualPath)
        {
            // Outside ASP.NET hosting the virtual path is ignored and the app domain's base
            // directory is searched instead.
            return HostingEnvironment.IsHosted ? HostingEnvironment.MapPath(virtualPath) : AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
