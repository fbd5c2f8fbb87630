/*
 * Boots a plugin host for an ASP.NET MVC application, then serves as a static registry. Start
 * composes a private MEF agent, installs the theme controller factory and view engines, and lets
 * each imported founder fill the shared type-keyed pools. It then runs every start hook in two
 * phases. The extension methods read those pools or the agent afterwards, so they must be called
 * only after Start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Misanix.Common.Composition;
using Misanix.Common.Core;
using Misanix.Common.Data;
using Misanix.Mvc.Controllers;
using Misanix.Mvc.Views;

namespace System
{
    public static class ContractFactoryFounder
    {
        private class GlobalObject
        {
        }

        /// <summary>
        /// Private MEF container whose imported members are filled by Compose; Start reads them
        /// afterwards.
        /// </summary>
        private class FounderAgent : MEFContainerBase
        {
            [ImportMany]
            public IEnumerable<Lazy<IContractFounder, IContractMetadata>> ContractFounders;

            [Import]
            private ThemeControllerFactory _themeControllerFactory;

            [ImportMany]
            public IEnumerable<Lazy<IContractFactory<IEntityRequestProcess>, IContractMetadata>> EntityProcessorBox;
            [ImportMany]
            public IEnumerable<Lazy<IApplicationStart, IContractMetadata>> _appStarts;

            public void Run()
            {
                // Compose runs first because the controller factory assigned below is one of the
                // imports.
                Compose();

                ControllerBuilder.Current.SetControllerFactory(_themeControllerFactory);

                // Clearing drops the default engines, so only the two theme engines remain,
                // queried WebForm first, then Razor.
                ViewEngines.Engines.Clear();
                ViewEngines.Engines.Add(new WebFormThemeViewEngine());
                ViewEngines.Engines.Add(new RazorThemeViewEngine());
            }

            protected override string MapPath(string virtualPath)
            {
                // Resolves paths through the current request's HttpContext, so it relies on one
                // being present when called.
                return HttpContext.Current.Server.MapPath(virtualPath);
            }
        }

        private static GlobalObject _globalObject = new GlobalObject();
        private static FounderAgent _founderAgent;
        /// <summary>
        /// One instance per type; read by GetExport and BuildContractProvider.
        /// </summary>
        private static Dictionary<Type, object> MEFPool = new Dictionary<Type, object>();
        /// <summary>
        /// Per type, maps provider name to instance; read by GetManyExports and GetNamedExport.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, object>> MEFManyPool = new Dictionary<Type, Dictionary<string, object>>();
        private static Dictionary<string, IContractFactory<IEntityRequestProcess>> EntityProcessorPool = new Dictionary<string, IContractFactory<IEntityRequestProcess>>();

        public static void Start()
        {
            _founderAgent = new FounderAgent();
            _founderAgent.Run();

            // Founders receive the shared pools in import order; what each adds or overwrites is
            // up to its own implementation.
            foreach (Lazy<IContractFounder, IContractMetadata> ContractFounder in _founderAgent.ContractFounders)
            {
                ContractFounder.Value.PluginContract(MEFPool);
                ContractFounder.Value.PluginManyContract(MEFManyPool);
            }

            // Every PreStart finishes before any Start, so start logic can rely on all pre-start
            // work being done.
            foreach (Lazy<IApplicationStart, IContractMetadata> AppStart in _founderAgent._appStarts)
            {
                AppStart.Value.PreStart();
            }

            foreach (Lazy<IApplicationStart, IContractMetadata> AppStart in _founderAgent._appStarts)
            {
                AppStart.Value.Start();
            }

            // Checked only after all start hooks ran, so a builder assigned during them is used.
            if (ApplicationStartContextMvcControllerExtensions.ActionFilterBuilder != null)
            {
                GlobalFilters.Filters.Add(ApplicationStartContextMvcControllerExtensions.ActionFilterBuilder());
            }
        }

        public static T GetExport<T>(this Public Public) where T : class
        {
            Object _obj = null;
            // Null when the type was never registered or the stored object is not a T.
            if (MEFPool.TryGetValue(typeof(T), out _obj) && _obj is T)
            {
                return _obj as T;
            }
            return null;
        }

        public static T[] GetManyExports<T>(this Public Public) where T : class
        {
            Dictionary<string, object> SubPool = null;
            // Returns null, not an empty array, when the type has no sub-pool; stored values that
            // are not T become null entries in the array.
            if (MEFManyPool.TryGetValue(typeof(T), out SubPool) && SubPool != null)
            {
                List<T> SubList = new List<T>();
                foreach (Object _obj in SubPool.Values)
                {
                    SubList.Add(_obj as T);
                }

                return SubList.ToArray();
            }

            return null;
        }

        public static T GetNamedExport<T>(this Public Public, String ProviderName) where T : class
        {
            Dictionary<string, object> SubPool = null;
            if (MEFManyPool.TryGetValue(typeof(T), out SubPool) && SubPool != null)
            {
                Object _obj = null;
                // Matches the name by the sub-pool's own key comparer; a missing name or a value
                // that is not T gives null.
                if (SubPool.TryGetValue(ProviderName, out _obj))
                {
                    return _obj as T;
                }
            }

            return null;
        }

        public static T BuildContractProvider<T>(this Public Public) where T : class
        {
            Object _obj = null;
            // Looks up the factory registered under IContractFactory<T>, not T itself, and calls
            // Build on every call.
            if (MEFPool.TryGetValue(typeof(IContractFactory<T>), out _obj) && _obj is IContractFactory<T>)
            {
                IContractFactory<T> factory = _obj as IContractFactory<T>;
                return factory.Build();
            }

            return null;
        }

        public static IEntityRequestProcess BuildEntityProcessor(this Public Public, String ProviderName)
        {
            // Searches the imported factories directly rather than the pools, case-insensitively,
            // taking the first match; requires Start to have set _founderAgent.
            Lazy<IContractFactory<IEntityRequestProcess>> entityProvider = _founderAgent.EntityProcessorBox.FirstOrDefault(f => f.Metadata.ProviderName.Equals(
                       ProviderName, StringComparison.InvariantCultureIgnoreCase));


            IContractFactory<IEntityRequestProcess> factory = entityProvider != null ? entityProvider.Value : null;

            if (factory != null)
            {
                return factory.Build();
            }
            else
            {
                return null;
            }
        }
    }
}
