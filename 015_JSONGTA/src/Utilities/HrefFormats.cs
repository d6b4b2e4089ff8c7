namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Kinds of page links. None is -1 so that AliOrderDetail starts at 0 and each following member
    /// counts up by one. Inserting a member in the middle shifts every value after it, which
    /// matters for any value stored as a number.
    /// </summary>
    public enum HrefFormats
    {
        /// <summary>
        /// 未设置
        /// </summary>
        None = -1,

        /// <summary>
        /// ali订单详情
        /// </summary>
        AliOrderDetail,

        /// <summary>
        /// 修改模块信息
        /// </summary>
        AliEditDetailModuleInfo,

        /// <summary>
        /// 新增关联模块
        /// </summary>
        AliAddDetailModuleInfoForRelation,

        /// <summary>
        /// 新增自定义模块
        /// </summary>
        AliAddDetailModuleInfoForCostom,

        /// <summary>
        /// 产品详情
        /// </summary>
        AliProductDetail,

        /// <summary>
        /// 产品管理页面
        /// </summary>
        AliProduct,

        /// <summary>
        /// 修改产品页面
        /// </summary>
        AliEditProduct,

        /// <summary>
        /// 产品详情
        /// </summary>
        ShopeeProductDetail,

        /// <summary>
        /// 修改产品页面
        /// </summary>
        ShopeeEditProduct,

        /// <summary>
        /// 产品管理页面
        /// </summary>
        ShopeeProduct,
        /// <summary>
        /// 产品详情
        /// </summary>
        ShopeeGlobalProductDetail,

        /// <summary>
        /// 修改产品页面
        /// </summary>
        ShopeeGlobalEditProduct,

        /// <summary>
        /// 产品管理页面
        /// </summary>
        ShopeeGlobalProduct,
        /// <summary>
        /// 修改模块信息
        /// </summary>
        AliEditDetailModuleInfotwo,

        /// <summary>
        /// 产品详情
        /// </summary>
        AriseProductDetail,

        /// <summary>
        /// 修改产品页面
        /// </summary>
        AriseEditProduct,
        // The names the Shopee pages use.
        Product = ShopeeProduct,
        ProdutDetails = ShopeeProduct,
        ShopeeItem = ShopeeProduct,
        商品首页 = ShopeeProduct,
        店铺商品页 = ShopeeProduct,
        跳转商品页面 = ShopeeProduct,
        打开淘宝 = ShopeeProduct,
        ProductDetailsByMy = ShopeeProductDetail,
        ProductDetailsForAll = ShopeeGlobalProductDetail,
        ProductParamByMy = ShopeeEditProduct,
        ProductParamForAll = ShopeeGlobalEditProduct
    }
}
