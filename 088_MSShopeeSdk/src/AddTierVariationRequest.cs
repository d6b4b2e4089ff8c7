using System.Collections.Generic;
namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 新建变种请求参数类
    /// </summary>
    public class AddTierVariationRequest
    {
        /// <summary>
        /// 需要添加变体的商品ID
        /// </summary>
        public long ProductId { get; set; }      
        /// <summary>
        /// 变种信息
        /// </summary>     
        public List<AddTierVariationInfo> Variation { get; set; }
    }
    /// <summary>
    /// 新建变种平铺信息
    /// </summary>
    public class AddTierVariationInfo
    {
        /// <summary>
        /// 这是一个口味信息,数组长度为2,["1"，"2"],表是口味选择1为第一级,2为第二级
        /// </summary>        
        public int[] TierIndex { get; set; }    
        /// <summary>
        /// 变体库存
        /// </summary>     
        public int Stock { get; set; }
        /// <summary>
        /// 变体价格
        /// </summary>     
        public double Price { get; set; }
        /// <summary>
        /// 变体SKU
        /// </summary>     
        public string Sku { get; set; }
    }

}
