using System;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 品牌格式的属性
    /// </summary>
    public class ProductBrandModel
    {
        /// <summary>
        /// 品牌Id
        /// </summary>
        public Int64 BrandId { get; set; }
        /// <summary>
        /// 显示的品牌名称 如果允许自定义品牌就是用户输入的名称，否则和OriginalName一致
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 当允许自定义品牌时，系统往往会选择一个平台支持的品牌作为缺省品牌，这个名称就是被选中的缺省品牌名称
        /// </summary>
        public string OriginalName { get; set; }
    }
}
