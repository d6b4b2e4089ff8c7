using System.Collections.Generic;
using CollectSdk.Model;

namespace CollectSdk.Common
{
    /// <summary>
    /// One platform's collector; CollectFactory finds every implementation in this assembly.
    /// </summary>
    public interface ICollectProvider
    {
        PlatFormType PlatFormType { get; }

        IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data);

        string GetProductId(string url);

        bool IsSupport(string url);
    }

    /// <summary>
    /// Platforms with a provider; the numbers match the collect model's PlatFormType.
    /// </summary>
    public enum PlatFormType
    {
        AliExpress = 1,
        TaoBao = 2,
        CNAlibaba = 3,
        Amazon = 7,
        Tmall = 11,
        Lazada = 17
    }
}
