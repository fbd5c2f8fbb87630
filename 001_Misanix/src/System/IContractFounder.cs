/*
 * Contract for plugins that fill the single-instance and named multi-instance pools during
 * application start.
 */
using System;
using System.Collections.Generic;
using Misanix.Common.Core;

namespace System
{
    public interface IContractFounder
    {
        void PluginContract(Dictionary<Type, Object> MEFPool);
        void PluginManyContract(Dictionary<Type, Dictionary<string, object>> MEFManyPool);
    }
}
