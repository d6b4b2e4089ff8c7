/*
 * Public entry points for collection. Each method resolves a provider through CollectFactory,
 * turns a missing provider into NotSupportException with the same message, and then delegates to
 * that provider. Collect, GetPlatForm and GetProductId taking only a URL resolve through each
 * provider's IsSupport. The Collect overload taking a PlatFormType skips that check.
 */
using System.Collections.Generic;
using CollectSdk.Model;
using CollectSdk.Exceptions;
using CollectSdk.Common;

namespace CollectSdk
{
    public class CollectManager
    {
        /// <summary>
        /// 根据地址自动采集
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data  = null)
        {
            // Exceptions raised by the provider, such as a failed id parse or download, pass
            // through unchanged; only a missing provider becomes NotSupportException. The result
            // can be an empty sequence, for example when a provider's Collect ignores the URL.
            var provider = CollectFactory.CreateProvider(url);
            if (provider == null)
            {
                throw new NotSupportException("暂不支持该平台采集");
            }

            return provider.Collect(url, data);
        }


        /// <summary>
        /// 获取产品平台类型
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static PlatFormType GetPlatForm(string url)
        {
            // Reports the type of the provider that claimed the URL, so it fails in exactly the
            // cases where Collect by URL fails.
            var provider = CollectFactory.CreateProvider(url);
            if (provider == null)
            {
                throw new NotSupportException("暂不支持该平台采集");
            }

            return provider.PlatFormType;
        }

        /// <summary>
        /// 获取产品id
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetProductId(string url)
        {
            var provider = CollectFactory.CreateProvider(url);
            if (provider == null)
            {
                throw new NotSupportException("暂不支持该平台采集");
            }

            // Id extraction is provider-specific. For example, the 1688 provider takes the digits
            // before .html, and the Amazon provider takes the segment after dp/.
            return provider.GetProductId(url);
        }


        /// <summary>
        /// 内部使用，用于controller里方便测试采集结果
        /// </summary>
        /// <param name="platFormType"></param>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IEnumerable<ProductInfo> Collect(PlatFormType platFormType, string url, Dictionary<string, string> data = null)
        {
            // Selecting by type bypasses IsSupport, so providers that reject every URL, such as
            // TaobaoProvider, can still be driven here. The URL is still parsed by that provider
            // and may throw.
            var provider = CollectFactory.CreateProvider(platFormType);
            if (provider == null)
            {
                throw new NotSupportException("暂不支持该平台采集");
            }

            return provider.Collect(url, data);
        }
    }
}
