/*
 * Lists the order fields a filter rule can test, stored as byte values numbered implicitly from 1
 * upward, so each member after Shop takes its position's value and inserting one mid-list
 * renumbers all that follow. Each member's FilterFieldDisplay attribute supplies its Chinese
 * display label and the shop type it applies to; all are marked Ali except
 * CommodityCharacteristics (All) and WishPlus (Wish).
 */
using JSON.GTA.GtaAttribute;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 筛选字段类型
    /// </summary>
    public enum FilterFieldType : byte
    {
        /// <summary>
        /// Shop is 1, so no member has the value 0 and a zeroed FilterFieldType matches no named
        /// field.
        /// </summary>
        [FilterFieldDisplay(Name = "店铺", ShopType = FilterShopEnum.Ali)]
        Shop = 1,
        [FilterFieldDisplay(Name = "收件国家", ShopType = FilterShopEnum.Ali)]
        CountryCode,
        [FilterFieldDisplay(Name = "支付金额", ShopType = FilterShopEnum.Ali)]
        OrderTotalPirce,
        [FilterFieldDisplay(Name = "产品总重量", ShopType = FilterShopEnum.Ali)]
        ProductTotalWeight,
        [FilterFieldDisplay(Name = "产品报关总价", ShopType = FilterShopEnum.Ali)]
        ProductTotalPrice,
        [FilterFieldDisplay(Name = "产品数量", ShopType = FilterShopEnum.Ali)]
        ProductQuantity,
        [FilterFieldDisplay(Name = "运费", ShopType = FilterShopEnum.Ali)]
        ShippingCost,
        /// <summary>
        /// ReceiverCharCount (8) and ReceiverWord (9) are two different measures of the recipient
        /// name, characters versus words.
        /// </summary>
        [FilterFieldDisplay(Name = "收件人长度", ShopType = FilterShopEnum.Ali)]
        ReceiverCharCount,
        [FilterFieldDisplay(Name = "收件人单词数", ShopType = FilterShopEnum.Ali)]
        ReceiverWord,
        [FilterFieldDisplay(Name = "订单结束天数", ShopType = FilterShopEnum.Ali)]
        OrderFinishDay,
        [FilterFieldDisplay(Name = "线上订单状态", ShopType = FilterShopEnum.Ali)]
        OrderOnlineStatus,
        [FilterFieldDisplay(Name = "发货者类型", ShopType = FilterShopEnum.Ali)]
        SendGoodsOperators,
        [FilterFieldDisplay(Name = "商家编码", ShopType = FilterShopEnum.Ali)]
        ProductSkuCode,
        [FilterFieldDisplay(Name = "支付方式", ShopType = FilterShopEnum.Ali)]
        PaymentMethodList,
        [FilterFieldDisplay(Name = "产品名称", ShopType = FilterShopEnum.Ali)]
        ProductName,
        [FilterFieldDisplay(Name = "产品属性", ShopType = FilterShopEnum.Ali)]
        ProductProperty,
        [FilterFieldDisplay(Name = "订单标记", ShopType = FilterShopEnum.Ali)]
        Mark,
        [FilterFieldDisplay(Name = "买家指定物流", ShopType = FilterShopEnum.Ali)]
        Logistics,
        [FilterFieldDisplay(Name = "实际发货物流", ShopType = FilterShopEnum.Ali)]
        LogisticsWay,
        [FilterFieldDisplay(Name = "地址包含数字", ShopType = FilterShopEnum.Ali)]
        IsContainsNumber,
        [FilterFieldDisplay(Name = "物流状态", ShopType = FilterShopEnum.Ali)]
        LogisticsStatus,
        [FilterFieldDisplay(Name = "AEPlus订单", ShopType = FilterShopEnum.Ali)]
        IsAePlusOrder,
        [FilterFieldDisplay(Name = "中文品名", ShopType = FilterShopEnum.Ali)]
        ProductNameCn,
        [FilterFieldDisplay(Name = "英文品名", ShopType = FilterShopEnum.Ali)]
        ProductNameEn,
        [FilterFieldDisplay(Name = "买家账号", ShopType = FilterShopEnum.Ali)]
        BuyerInfoName,
        [FilterFieldDisplay(Name = "收件人地址", ShopType = FilterShopEnum.Ali)]
        RecipientAddress,
        /// <summary>
        /// CommodityCharacteristics is 27 and the only member marked for all shop types.
        /// </summary>
        [FilterFieldDisplay(Name = "商品特性", ShopType = FilterShopEnum.All)]
        CommodityCharacteristics,
        /// <summary>
        /// WishPlus is 28, the only Wish-specific member; PostCode and BlackList after it return to
        /// Ali and take 29 and 30.
        /// </summary>
        [FilterFieldDisplay(Name = "Wish+", ShopType = FilterShopEnum.Wish)]
        WishPlus,
        [FilterFieldDisplay(Name = "邮编", ShopType = FilterShopEnum.Ali)]
        PostCode,
        /// <summary>
        /// BlackList is 30, the highest value, well inside the byte range of 0 to 255.
        /// </summary>
        [FilterFieldDisplay(Name = "黑名单用户", ShopType = FilterShopEnum.Ali)]
        BlackList,
    }
}
