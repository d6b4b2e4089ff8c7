/*
 * Builds, once per process, a registry holding one shared instance of each concrete
 * ICollectProvider type in this assembly, keyed by the PlatFormType that instance reports. Callers
 * then get a provider either directly by platform type or by asking each registered provider in
 * turn whether it accepts a URL.
 */
using CollectSdk.Common;
using CollectSdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CollectSdk
{
    class CollectFactory
    {
        /// <summary>
        /// Filled only by the static constructor and only read afterwards. The same instance is
        /// returned on every lookup, so any state a provider holds is shared by all callers.
        /// </summary>
        static Dictionary<PlatFormType, ICollectProvider> _providers;
        static CollectFactory()
        {
            _providers = new Dictionary<PlatFormType, ICollectProvider>();
            // IsAbstract is true for interfaces and abstract classes, so those are skipped. Every
            // other type assignable to ICollectProvider is instantiated, which needs a public
            // parameterless constructor.
            var providers = typeof(CollectFactory).Assembly.GetTypes().Where(x => !x.IsAbstract && typeof(ICollectProvider).IsAssignableFrom(x));
            lock (_providers)
            {
                if (_providers.Count == 0)
                {
                    foreach (var p in providers)
                    {
                        var pInstance = (ICollectProvider)Activator.CreateInstance(p);
                        try
                        {
                            _providers.Add(pInstance.PlatFormType, pInstance);
                        }
                        catch (Exception ex)
                        {
                            // If two types report the same PlatFormType, Add throws. The wrapped
                            // exception escapes the static constructor, so the first use of the
                            // factory fails with a type-initialization error.
                            throw new Exception(string.Format("类型{0}，处理平台类型{1}初始化失败,失败原因：{2}", p.FullName, pInstance.PlatFormType, ex.Message));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unregistered type instead of throwing; CollectManager turns that
        /// null into NotSupportException.
        /// </summary>
        public static ICollectProvider CreateProvider(PlatFormType type)
        {
            ICollectProvider item;
            if (_providers.TryGetValue(type, out item))
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the first provider, in dictionary enumeration order, whose IsSupport accepts the
        /// URL, or null if none does. A provider whose IsSupport always returns false can only be
        /// reached through the platform-type overload.
        /// </summary>
        public static ICollectProvider CreateProvider(string url)
        {
            foreach (var item in _providers)
            {
                if (item.Value.IsSupport(url))
                {
                    return  item.Value;
                }
            }

            return null;
        }

    }
}
