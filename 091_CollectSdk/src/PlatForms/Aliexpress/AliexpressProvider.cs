/*
 * Registers a provider for PlatFormType.AliExpress that accepts nothing. IsSupport returns false,
 * so URL lookup never selects it. Collect and GetProductId throw NotSupportException when it is
 * reached by platform type.
 */
using CollectSdk.Common;
using CollectSdk.Exceptions;
using CollectSdk.Model;
using HtmlAgilityPack;
using System.Collections.Generic;
using CollectSdk.AlibabaApi;
using Microsoft.JScript;
using Newtonsoft.Json;

namespace CollectSdk.PlatForms.Aliexpress
{
    class AliexpressProvider : ICollectProvider
    {
        public PlatFormType PlatFormType { get => PlatFormType.AliExpress; }

        public IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data)
        {
            throw new NotSupportException("暂不支持该平台采集");
        }

        public string GetProductId(string url)
        {
            throw new NotSupportException("暂不支持该平台采集");
        }

        public bool IsSupport(string url)
        {
            return false;
        }
    }
}
