#region

using System.Collections.Generic;

#endregion

namespace JSON.GTA.Shopee.Entity {
    /// <summary>
    /// Plain data holder for a shop's profile as read from the marketplace; it raises no change
    /// notifications and runs no validation.
    /// </summary>
    public class ShopeeShopInfo {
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

        /// <summary>
        ///     店铺描述
        /// </summary>
        public string ShopDescription { get; set; }

        /// <summary>
        ///     视频链接
        /// </summary>
        public List<string> Videos { get; set; }

        /// <summary>
        ///     店铺图片网址
        /// </summary>
        public List<string> Images { get; set; }
        /// <summary>
        ///     是否禁用store offers, 1=禁用， 0=可用
        /// </summary>
        public int DisableMakeOffer { get; set; }

        public bool EnableDisplayUnitno { get; set; }

        /// <summary>
        ///     商品数量限制
        /// </summary>
        public int ItemLimit { get; set; }
    }
}
