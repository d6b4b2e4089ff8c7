using Newtonsoft.Json;
using System.Collections.Generic;

namespace MS.Shopyy.Sdk.Request
{
    /// <summary>
    /// Body of addGoods. goods_res_ is JsonIgnore'd, so only its JSON text under goods_res is
    /// posted.
    /// </summary>
    public class ShopyyAddGoodsRequest
    {
        [JsonIgnore]
        public List<GoodsRes> goods_res_ { get; set; }

        /// <summary>
        /// A null list serializes to the text "null", which is not blank and so is still posted.
        /// Nothing inside is filtered: null strings go as JSON null and unset numbers as 0.
        /// </summary>
        public string goods_res
        {
            get
            {
                return JsonConvert.SerializeObject(this.goods_res_);
            }
        }

        #region 子类模型
        /// <summary>
        /// List&lt;GoodsRes&gt; above binds to this nested type, not to the top-level GoodsRes in
        /// the same namespace. An unset status goes out as 0, which its doc marks as off-shelf.
        /// </summary>
        public class GoodsRes
        {
            /// <summary>
            /// 商品标题
            /// </summary>
            public string base_name { get; set; }
            /// <summary>
            /// 商品编码
            /// </summary>
            public string codeno { get; set; }

            /// <summary>
            /// 商品价格
            /// </summary>
            public double price { get; set; }
            /// <summary>
            /// 重量
            /// </summary>
            public double weight { get; set; }
            /// <summary>
            /// 商品分类
            /// </summary>
            public string category { get; set; }
            /// <summary>
            /// 品牌
            /// </summary>
            public string brand { get; set; }

            /// <summary>
            /// 商品组编码 可选
            /// </summary>
            public string group_codeno { get; set; }

            /// <summary>
            /// 详细介绍
            /// </summary>
            public string detail { get; set; }
            /// <summary>
            /// 简单描述
            /// </summary>
            public string mini_detail { get; set; }
            /// <summary>
            /// 是否支持留言
            /// </summary>
            public int is_diy_remark { get; set; }
            /// <summary>
            /// 是否支持预购
            /// </summary>
            public int is_bookable { get; set; }

            /// <summary>
            /// 浏览次数
            /// </summary>
            public long visit_counts { get; set; }
            /// <summary>
            /// 购买次数
            /// </summary>
            public long buy_counts { get; set; }
            /// <summary>
            /// 收藏次数
            /// </summary>
            public long wishlist_counts { get; set; }
            /// <summary>
            /// 标签  格式：tag1 tag2
            /// </summary>
            public string goods_tags { get; set; }

            /// <summary>
            /// 商品状态 0 下架；1 上架
            /// </summary>
            public int status { get; set; }

            /// <summary>
            /// SEO标题
            /// </summary>
            public string title { get; set; }
            /// <summary>
            /// SEO 关键词
            /// </summary>
            public string keywords { get; set; }
            /// <summary>
            /// SEO描述
            /// </summary>
            public string descript { get; set; }

            /// <summary>
            /// 是否多规格 0 单规格，1 多规格
            /// </summary>
            public int spec_mode { get; set; }

            /// <summary>
            /// 自定义规格选项
            /// </summary>
            public string sku_option1 { get; set; }
            /// <summary>
            /// Unset options go out as JSON null.
            /// </summary>
            public string sku_option2 { get; set; }
            public string sku_option3 { get; set; }
            public string sku_option4 { get; set; }
            public string sku_option5 { get; set; }

            /// <summary>
            /// 多规格参数
            /// </summary>
            public List<Muti_Spec_Res> muti_spec_res { get; set; }
            /// <summary>
            /// single_res and muti_spec_res are both sent whatever spec_mode is. The one left unset
            /// goes as null.
            /// </summary>
            public Muti_Spec_Res single_res { get; set; }

            /// <summary>
            /// 多规格属性名
            /// </summary>
            public string muti_spec_image_name { get; set; }
            /// <summary>
            /// 多规格属性值
            /// </summary>
            public string[] muti_spec_images { get; set; }
            /// <summary>
            /// 主图
            /// </summary>
            public string main_image { get; set; }
            /// <summary>
            /// 附图
            /// </summary>
            public string other_images { get; set; }

            /// <summary>
            /// 商品类型名称
            /// </summary>
            public string goods_type { get; set; }

            /// <summary>
            /// 自定义属性
            /// </summary>
            public List<Common_Property> common_property { get; set; }
            /// <summary>
            /// A null value goes as JSON null, and empty lists go as [].
            /// </summary>
            public Relation_Codenos relation_codenos { get; set; }
        }
        public class Relation_Codenos
        {
            public List<string> one_way { get; set; }
            public List<string> two_way { get; set; }
        }

        /// <summary>
        /// A separate type from the top-level Muti_Spec_Res, even though the fields match. One
        /// cannot be assigned to the other.
        /// </summary>
        public class Muti_Spec_Res
        {
            public string spec_value_name { get; set; }
            public string codeno { get; set; }
            public int stock { get; set; }
            public double price { get; set; }
            public double weight { get; set; }
            public string barcode { get; set; }
        }

        public class Common_Property
        {
            public string name { get; set; }
            public string value { get; set; }
        }
        #endregion

    }
}
