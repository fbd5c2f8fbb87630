/*
 * Base for founders: subclasses implement the two pool-filling hooks and can use the helpers,
 * which create a type's sub-pool on first use and then store instances under provider names.
 */
using System;
using System.Collections.Generic;
using Misanix.Common.Core;

namespace System
{
    public abstract class ContractFounderBase : IContractFounder
    {
        public abstract void PluginContract(Dictionary<Type, object> MEFPool);
        public abstract void PluginManyContract(Dictionary<Type, Dictionary<string, object>> MEFManyPool);

        public void PluginLazyContract<T>(IEnumerable<Lazy<T, IContractMetadata>> LazyLoaders, Dictionary<Type, Dictionary<string, object>> MEFManyPool)
        {
            Dictionary<string, object> Subpool = null;
            if (!MEFManyPool.TryGetValue(typeof(T), out Subpool))
            {
                Subpool = new Dictionary<string, object>();
                MEFManyPool[typeof(T)] = Subpool;
            }

            foreach (Lazy<T, IContractMetadata> loader in LazyLoaders)
            {
                // Reading Value creates each lazy export now; a later loader with the same
                // ProviderName replaces the earlier one.
                Subpool[loader.Metadata.ProviderName] = loader.Value;
            }
        }

        public void PluginNameContract<T>(string Key, T obj, Dictionary<Type, Dictionary<string, object>> MEFManyPool)
        {
            Dictionary<string, object> Subpool = null;
            if (!MEFManyPool.TryGetValue(typeof(T), out Subpool))
            {
                Subpool = new Dictionary<string, object>();
                MEFManyPool[typeof(T)] = Subpool;
            }

            // Adds or replaces the entry for Key without touching other names.
            Subpool[Key] = obj;
        }
    }
}
