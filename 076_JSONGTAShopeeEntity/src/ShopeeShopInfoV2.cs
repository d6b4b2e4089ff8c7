/*
 * Carries a Shopee shop's id, name and country code together with its access and refresh tokens,
 * store type and merchant currency, as plain settable properties without notification or
 * validation.
 */
#region

using JSON.GTA.API.Contract;

#endregion

namespace JSON.GTA.Shopee.Entity {
    public class ShopeeShopInfoV2 {
        /// <summary>
        ///     店铺Id
        /// </summary>
        public long ShopId { get; set; }

        /// <summary>
        ///     店铺名字
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        ///     国家代码
        /// </summary>
        public string CountryCode { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public StoreType Storetype { get; set; }

        public string MerchantCurrency { get; set; }
    }
}
