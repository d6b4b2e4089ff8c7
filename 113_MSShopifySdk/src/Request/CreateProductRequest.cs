using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopify.Sdk.Request
{
    /// <summary>
    /// The root object is wrapped under "product", matching the request body shape.
    /// </summary>
    public class CreateProductRequest
    {
        public Product product { get; set; }
    }
    /// <summary>
    /// Property names map one-to-one onto JSON keys, so renaming any of them changes what is sent.
    /// </summary>
    public class Product
    {
        /// <summary>
        /// 产品名称（必填）
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 产品描述
        /// </summary>
        public string body_html { get; set; }
        /// <summary>
        /// 网页地址（如果传空如：“I0J86824A4V” 网页地址则会变为“i0j86824a4v”。如果不传则会生成默认的url）
        /// </summary>
        public string handle { get; set; }
        /// <summary>
        /// 品牌
        /// </summary>
        public string vendor { get; set; }
        /// <summary>
        /// 产品分类
        /// </summary>
        public string product_type { get; set; }
        /// <summary>
        /// 是否有效（true:订单显示在购买记录 false:订单未发布到购买记录）
        /// </summary>
        public bool published { get; set; }
        /// <summary>
        /// 标签（多个标签中间用“，”分开如:“2019 Roadshow,Men,MEN ORIGINALS,Youth”）
        /// </summary>
        public string tags { get; set; }
        /// <summary>
        /// Global标题
        /// </summary>
        public string metafields_global_title_tag { get; set; }
        /// <summary>
        /// Global描述
        /// </summary>
        public string metafields_global_description_tag { get; set; }
        /// <summary>
        /// 规格具体
        /// </summary>
        public List<VariantInfo> variants { get; set; }
        /// <summary>
        /// 规格类型【要有就必填，“options”存在的前提下“variants”必填，“variants”的总数应该与“options”的（values）中的值总数一致】
        /// --怎么理解呢·：
        /// ---》假设现在规格只有两种（规格A 二规格B），假设（A）：（规格A 数据：1，2），（B）：（规格B数据：1，2，3）,那么variants 具体如下：
        /// ----》variants=A*B
        ///		variants：【A1B1，A1B2，A1B3，A2B1，A2B2，A2B3】
        ///	假设（A）：（规格A 数据：1，2），（B）：（规格B数据：1，2，3），（C）：（数据C：1，2）--->那么variants与以上类似，但是总数为12.---以此类推
        /// </summary>
        public List<OptionInfo> options { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public List<ImageInfo> images { get; set; }
    }
    /// <summary>
    /// Set either src or attachment per image; both are plain strings here.
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// 图片URL
        /// </summary>
        public string src { get; set; }
        /// <summary>
        /// 图片附件
        /// </summary>
        public string attachment { get; set; }
    }
    /// <summary>
    /// price, compare_at_price, weight and inventory_quantity are non-nullable, so an unset value
    /// is sent as 0 rather than omitted; requires_shipping likewise defaults to false.
    /// </summary>
    public class VariantInfo
    {
        /// <summary>
        /// 规格格式option1：格式：规格名：具体值，不然在shopify平台并不会显示数据，会显示系统默认的Default”default title“
        /// </summary>
        public string option1 { get; set; }
        /// <summary>
        /// 规格格式option2：格式：规格名：具体值，不然在shopify平台并不会显示数据，会显示系统默认的Default”default title“
        /// </summary>
        public string option2 { get; set; }
        /// <summary>
        /// 规格格式option3：格式：规格名：具体值，不然在shopify平台并不会显示数据，会显示系统默认的Default”default title“
        /// </summary>
        public string option3 { get; set; }
        /// <summary>
        /// 售价
        /// </summary>
        public double price { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public double compare_at_price { get; set; }
        /// <summary>
        /// SKU
        /// </summary>
        public string sku { get; set; }
        /// <summary>
        /// 库存数量
        /// </summary>
        public int inventory_quantity { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public double weight { get; set; }
        /// <summary>
        /// 重量单位kg/g/oz/lb ---如果不传就是默认默认“kg”
        /// </summary>
        public string weight_unit { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string barcode { get; set; }
        /// <summary>
        /// 是否需要快递
        /// </summary>
        public bool requires_shipping { get; set; }
        /// <summary>
        /// 处理超卖的策略：Continue -- Shopify 应该允许客户在当前 SKU 库存为 0 或更少时为其购物车购买此 SKU，Deny -- 此 SKU 的变体在库存量降为或低于 0 后不应被出售
        /// </summary>
        public string inventory_policy { get; set; }
    }
    /// <summary>
    /// Each name pairs with its values list; the variants count must equal the product of all
    /// values counts, for example 2 values times 3 values gives 6 variants.
    /// </summary>
    public class OptionInfo
    {
        public string name { get; set; }
        public List<string> values { get; set; }
    }
}
