using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 数据表类型
    /// </summary>
    public enum DatabaseType : byte
    {
        /// <summary>
        /// 发布产品临时存储数据表
        /// </summary>
        [Display(Name = "产品")]
        Product,
        /// <summary>
        /// 单据订单數據表
        /// </summary>
        [Display(Name = "订单")]
        Order,
        /// <summary>
        /// 短消息数据表
        /// </summary>
        [Display(Name = "留言")]
        Message,
        /// <summary>
        /// 运行记录，查询订单状态
        /// </summary>
        [Display(Name = "日志")]
        Log,
        /// <summary>
        /// 图片银行
        /// </summary>
        [Display(Name = "图片")]
        Img,
        /// <summary>
        /// 货品地址库存
        /// </summary>
        [Display(Name = "货品")]
        WarehouseProduct,
        /// <summary>
        /// 素材中心（Jumia 商品）
        /// </summary>
        [Display(Name = "素材中心")]
        MaterialCenter,
        /// <summary>
        /// The product database under the name the Shopify data layer gives it.
        /// </summary>
        [Display(Name = "产品")]
        SQLite = Product,
        /// <summary>
        /// The product database under the name the Shopee data layer gives it.
        /// </summary>
        [Display(Name = "产品")]
        ShopListing = Product,
        /// <summary>
        /// The product database under the name the Ali and Shopyy data layers give it.
        /// </summary>
        [Display(Name = "产品")]
        Products = Product,
        /// <summary>
        /// The product database under the name the Wish data layer gives it.
        /// </summary>
        [Display(Name = "产品")]
        product = Product,
        /// <summary>
        /// The Wish shop's main database (its orders, table WishOrderInfo...).
        /// </summary>
        [Display(Name = "订单")]
        main = 6,
        [Display(Name = "订单")]
        MainDB = main,
        [Display(Name = "订单")]
        MasterDatabase = main,
        [Display(Name = "标记")]
        MemberMark = 20,
        [Display(Name = "图片记录")]
        ImgRecord,
        [Display(Name = "平台数据")]
        PlatformData,
        [Display(Name = "客服")]
        CS,
        [Display(Name = "异常")]
        异常数据库
    }
}
