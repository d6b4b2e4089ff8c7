namespace MS.Miravia.SDK.Dtos.Response.WarehouseProduct
{
    /// <summary>
    /// Payload sits under "result".
    /// </summary>
    public class ScItemDetailResponse
    {
        public ScItemDetailResult result { get; set; }
    }

    /// <summary>
    /// Keys are err_code and err_message, not error_code and error_msg.
    /// </summary>
    public class ScItemDetailResult
    {
        /// <summary>
        /// SKU详情
        /// </summary>
        public ScItemDetail data { get; set; }

        /// <summary>
        ///  错误码
        /// </summary>
        public string err_code { get; set; }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string err_message { get; set; }
    }

    /// <summary>
    /// Numeric fields are nullable, so null means "not provided", distinct from 0.
    /// </summary>
    public class ScItemDetail
    {
        /// <summary>
        /// 扩展属性
        /// </summary>
        public ExtendFields extend_fields { get; set; }

        /// <summary>
        /// SKU旗舰仓物流属性
        /// </summary>
        public string logistics_attributes { get; set; }

        /// <summary>
        /// SKU条码
        /// </summary>
        public string whc_bar_code { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string color { get; set; }

        /// <summary>
        /// 毛重(克)
        /// </summary>
        public int? t_weight { get; set; }

        /// <summary>
        /// 商家SKU
        /// </summary>
        public string item_code { get; set; }

        /// <summary>
        /// 物流小包图片
        /// </summary>
        public string logistics_package_pic { get; set; }

        /// <summary>
        /// 商品标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string category_name { get; set; }

        /// <summary>
        /// 销售小包图片
        /// </summary>
        public string sales_package_pic { get; set; }

        /// <summary>
        /// 包装材料
        /// </summary>
        public string package_material { get; set; }

        /// <summary>
        /// 高(mm)
        /// </summary>
        public int? height { get; set; }

        /// <summary>
        /// 商品品牌
        /// </summary>
        public string brand_name { get; set; }

        /// <summary>
        /// 净重(克)
        /// </summary>
        public int? n_weight { get; set; }

        /// <summary>
        /// 商品皮重(克)
        /// </summary>
        public int? g_weight { get; set; }

        /// <summary>
        /// 长(mm)
        /// </summary>
        public int? length { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string specification { get; set; }

        /// <summary>
        /// 重量(克)
        /// </summary>
        public int? weight { get; set; }

        /// <summary>
        /// SKU编号
        /// </summary>
        public long sc_item_id { get; set; }

        /// <summary>
        /// 是否易吸潮
        /// </summary>
        public bool? is_hygroscopic { get; set; }

        /// <summary>
        /// 报关单价
        /// </summary>
        public decimal? customs_unit_price { get; set; }

        /// <summary>
        /// 品牌编号
        /// </summary>
        public long? brand_id { get; set; }

        /// <summary>
        /// 宽(mm)
        /// </summary>
        public int? width { get; set; }

        /// <summary>
        /// 内部产品
        /// </summary>
        public string inner_goods_pic { get; set; }

        /// <summary>
        /// 类目编号
        /// </summary>
        public long? category_id { get; set; }

        /// <summary>
        /// 是否液体
        /// </summary>
        public bool? is_origin { get; set; }
    }

    /// <summary>
    /// 扩展属性
    /// </summary>
    public class ExtendFields
    {
        /// <summary>
        /// 内箱长
        /// </summary>
        public string blength { get; set; }

        /// <summary>
        /// 外箱宽
        /// </summary>
        public string carton_width { get; set; }

        /// <summary>
        /// 外箱长宽高为空时以自然商品长宽高提交物流信息
        /// </summary>
        public string carton_weight { get; set; }

        /// <summary>
        /// 内箱重
        /// </summary>
        public string bweight { get; set; }

        /// <summary>
        /// 内箱高
        /// </summary>
        public string bheight { get; set; }

        /// <summary>
        /// 内箱宽
        /// </summary>
        public string bwidth { get; set; }

        /// <summary>
        /// 外箱长
        /// </summary>
        public string carton_length { get; set; }

        /// <summary>
        /// 外箱高
        /// </summary>
        public string carton_height { get; set; }
    }
}
