using MS.Shopee.Sdk.Model;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 获取分类列表请求参数类
    /// </summary>
    public class CategoriesByCountryRequest : ShopModel
    {
        /// <summary>
        /// 店铺的国家代码
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// 是否属于跨境店铺
        /// </summary>
        public int Iscb { get; set; }
    }
}
