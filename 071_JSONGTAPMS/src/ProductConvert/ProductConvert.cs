/*
 * Converts an IPlatformProduct for another platform by handing it to a per-platform
 * IProductConvertProvider. Convert picks that provider from whichever side of the conversion is
 * not PMS. ConvertToPMS is Convert with PMS as the target. GetConvertProvider builds providers on
 * first request and keeps them in a static dictionary, so each ShopType reuses one provider
 * instance.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.PMS.IConvert;
using System.Collections.Generic;
namespace JSON.GTA.PMS.ProductConvert
{
    public static class ProductConvert
    {
        public static PMSProduct ConvertToPMS(this IPlatformProduct fromProduct)
        {
            // The as cast yields null instead of throwing when the provider returns something
            // other than a PMSProduct.
            return fromProduct.Convert(ShopType.PMS) as PMSProduct;
        }

        public static IPlatformProduct Convert(this IPlatformProduct fromProduct, ShopType toPlatform)
        {
            IProductConvertProvider convertProvider = null;
            // Example: a Shopee product going to PMS uses the Shopee provider, and a PMS product
            // going to Shopify uses the Shopify provider. A Shopee product going to Shopify also
            // uses the Shopee provider, which gets Shopify only as the target argument.
            if (fromProduct.FromShopType == ShopType.PMS)
            {
                convertProvider = GetConvertProvider(toPlatform);
            }
            else
            {
                convertProvider = GetConvertProvider(fromProduct.FromShopType);
            }
            return convertProvider.Convert(fromProduct, toPlatform);
        }
        /// <summary>
        /// One entry per ShopType, added on its first successful lookup and never removed.
        /// </summary>
        private static Dictionary<ShopType, IProductConvertProvider> cacheProviders = new Dictionary<ShopType, IProductConvertProvider>();
        /// <summary>
        /// toPlatform is only the lookup key. Convert passes a source platform here as well as a
        /// target.
        /// </summary>
        internal static IProductConvertProvider GetConvertProvider(ShopType toPlatform)
        {
            if (cacheProviders.ContainsKey(toPlatform))
            {
                return cacheProviders[toPlatform];
            }
            switch (toPlatform)
            {
                case ShopType.PMS:
                    cacheProviders.Add(toPlatform, new PMSProductConvertProvider());
                    break;
                case ShopType.Shopee:

                    cacheProviders.Add(toPlatform, new ShopeeProductConvertProvider());
                    break;

                case ShopType.Shopyy:
                    cacheProviders.Add(toPlatform, new ShopyyProductConvertProvider());
                    break;
                case ShopType.Shopify:
                    cacheProviders.Add(toPlatform, new ShopifyProductConvertProvider());
                    break;

                case ShopType.Jumia:
                    cacheProviders.Add(toPlatform, new JumiaProductConvertProvider());
                    break;
                    
                case ShopType.Lazada:
                    cacheProviders.Add(toPlatform, new LazadaProductConvertProvider());
                    break;

                case ShopType.Wish:
                    cacheProviders.Add(toPlatform, new WishProductConvertProvider());
                    break;

                case ShopType.Arise:
                    cacheProviders.Add(toPlatform, new AriseProductConvertProvider());
                    break;

                case ShopType.Choice:
                    cacheProviders.Add(toPlatform, new AliChoiceProductConvertProvider());
                    break;
                // Ali and eBay providers stay out of the build until their platforms' parts build.
                // Nothing is cached for an unsupported type, so every request for it throws again.
                default:
                    throw new NotSupportConvertProviderException(toPlatform);
            }
            // Reads back the instance added by the switch, so the first call and later calls
            // return the same provider.
            return cacheProviders[toPlatform];
        }
    }
}
