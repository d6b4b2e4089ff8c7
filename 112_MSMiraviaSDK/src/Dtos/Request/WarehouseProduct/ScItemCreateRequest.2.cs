namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
#nullable disable
    using System;

    /// <summary>
    /// 创建 scItem
    /// </summary>
    public class ScItemCreateRequest
    {
        /// <summary>
        /// scItem 基本信息
        /// </summary>
        public ScItemBaseInfoDto itemBaseInfo { get; set; }

        /// <summary>
        /// scItem 图片，用户返回图片空间的图片url格式；
        /// </summary>
        public string[] pictures { get; set; }

        /// <summary>
        /// skuInfo 标品sku详细信息列表
        /// </summary>
        public SkuInfos[] skuInfos { get; set; }

        /// <summary>
        /// 视频，可通过视频空间(http://open.taobao.com/api.htm?docId=25419&docType=2)接口获取指定视频 地址
        /// </summary>
        public string video { get; set; }
    }

    /// <summary>
    /// SkuInfos（类型对象）
    /// </summary>
    public class SkuInfos
    {
        /// <summary>
        /// 是否主sku true是，false否 Type: Boolean
        /// </summary>
        public string mainSku { get; set; }

        /// <summary>
        /// 商家自编码 Format: Int64
        /// </summary>
        public long outSkuCode { get; set; }

        /// <summary>
        /// ScItemPrice类型对象{"amount":105.0,"currency":"USD"}
        /// </summary>
        public object skuPrice { get; set; }

        /// <summary>
        /// 限购量 类型: single Format: Int64
        /// </summary>
        public long skuQuantityLimit { get; set; }

        /// <summary>
        /// SKU 属性列表 ,示例：
        /// [
        ///  {
        ///    "attrValues": [
        ///      "blue"
        ///    ],
        ///    "pid": "14",
        ///    "skuValues": [
        ///      {
        ///        "skuImageUrl": "",
        ///        "vid": "28314"
        ///      }
        ///    ]
        ///  },
        ///  {
        ///    "attrValues": [
        ///      "l"
        ///    ],
        ///    "pid": "5",
        ///    "skuValues": [
        ///      {
        ///        "skuImageUrl": "",
        ///        "vid": "181"
        ///      }
        ///    ]
        ///  },
        ///]
        /// </summary>
        public object skuProperty { get; set; }

        /// <summary>
        /// 重量 元 类型: single Format: Int64
        /// </summary>
        public long weight { get; set; }

        /// <summary>
        /// 尺寸，充值业务填写 Format: Int64
        /// </summary>
        public long length { get; set; }

        /// <summary>
        /// 标品ID Format: Int64
        /// </summary>
        public long scItemId { get; set; }

        /// <summary>
        /// 尺寸，充值业务填写 Format: Int64
        /// </summary>
        public long width { get; set; }
    }

    /// <summary>
    /// Single（类型对象）
    /// </summary>
    public class Single
    {
        /// <summary>
        /// 业务ID Format: Int64
        /// </summary>
        public long addOperatorId { get; set; }

        /// <summary>
        /// 业务名称
        /// </summary>
        public string addOperatorType { get; set; }
    }

    /// <summary>
    /// AttrValues（集合对象）
    /// </summary>
    public class AttrValues
    {
        /// <summary>
        /// 商品属性文本
        /// </summary>
        public string attrValues { get; set; }

        /// <summary>
        /// 商品属性ID Format: Int64
        /// </summary>
        public string pid { get; set; }

        /// <summary>
        /// SkuValues (商品属性细分)
        /// </summary>
        public SkuValues[] skuValues { get; set; }
    }

    /// <summary>
    /// SkuValues（集合对象）
    /// </summary>
    public class SkuValues
    {
        /// <summary>
        /// skuImage图片URL
        /// </summary>
        public string skuImageUrl { get; set; }

        /// <summary>
        /// 属性值id Format: Int64
        /// </summary>
        public long vid { get; set; }
    }

    /// <summary>
    /// ScItemCreate（指南）
    /// </summary>
    public static class ScItemCreateGuide
    {
        /// <summary>
        /// ScItemCreateRequest对象转ScItemCreateResponse
        /// </summary>
        /// <param name="scItemCreateRequest"></param>
        /// <returns></returns>
		public static ScItemCreateResponse ConvertScItemCreateResponse(this ScItemCreateRequest scItemCreateRequest)
        {
            // Starts from an empty response. No request field is copied into it.
            ScItemCreateResponse scItemCreateResponse = new ScItemCreateResponse();

            return scItemCreateResponse;
        }
    }
}
