/*
 * Loads every exported IContractFactory<IHttpAspect>, builds each aspect and lets it hang its
 * handlers on the application's request events. Registered in the application's Web.config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Web;
using Misanix.Common.Composition;
using Misanix.Common.Core;
using Misanix.Common.Events;

namespace Misanix.Common.HttpAspects
{
    /// <summary>
    /// The module itself is the event component handed to each aspect, so aspect registrations land
    /// on the HttpApplication stored by Init.
    /// </summary>
    public class HttpAspectModule : IHttpModule, IEventComponent<HttpEventOption, EventHandler>
    {
        /// <summary>
        /// Private container whose single import gathers every exported aspect factory with its
        /// provider metadata.
        /// </summary>
        private class AspectContainer : MEFContainerBase
        {
            [ImportMany]
            public IEnumerable<Lazy<IContractFactory<IHttpAspect>, IContractMetadata>> AspectBuilders;
        }

        /// <summary>
        /// Composed on first access and then shared by every module instance in the app domain;
        /// ASP.NET creates several HttpApplication objects, each calling Init on its own module.
        /// </summary>
        private static readonly Lazy<AspectContainer> Container = new Lazy<AspectContainer>(() =>
        {
            AspectContainer container = new AspectContainer();
            container.Compose();
            return container;
        });

        private HttpApplication _application;

        public void Init(HttpApplication context)
        {
            _application = context;
            foreach (var builder in Container.Value.AspectBuilders)
            {
                // Build runs for each factory on every Init, and the aspect then attaches its
                // handlers through AddEventHandler on this module.
                builder.Value.Build().InitAspect(this);
            }
        }

        public void AddEventHandler(HttpEventOption option, EventHandler handler)
        {
            // _application is set only in Init, so handlers can be added only from Init onward;
            // any option outside the two cases is ignored.
            switch (option)
            {
                case HttpEventOption.AuthenticateRequest:
                    _application.AuthenticateRequest += handler;
                    break;
                case HttpEventOption.EndRequest:
                    _application.EndRequest += handler;
                    break;
            }
        }

        /// <summary>
        /// Nothing is released here; attached handlers stay on the application object.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
