namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
#nullable disable
    using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
    using System;

    /// <summary>
    /// 更新标品属性
    /// </summary>
    public class ScItemUpdateRequest
    {
        /// <summary>
        /// 在 scItem 基本信息、保修信息基础上新增的属性， 以国内站CBU标品创建内容填写规范组件相同，值格式是 {"productionLicensingNo":"535356"}； 参考文档https://docs.open.alibaba.com/api/getApiDoc/productId/50003187/name/alibaba.global.scItem.extAttributeUpdate
        /// </summary>
        public object extendAttributes { get; set; }

        /// <summary>
        /// 标品基本信息
        /// </summary>
        public ScItemUpdateBaseInfoDto itemBaseInfo { get; set; }

        /// <summary>
        /// 标品图片地址列表，可以通过图片空间(http://open.taobao.com/api.htm?docId=2431&docType=2)接口获取指定图片地址
        /// 注：图片扩展名必须是jpg/gif/jpeg/png/webp，超过2M需裁剪
        /// Format: AttrValues: Object
        /// </summary>
        public object pictures { get; set; }

        /// <summary>
        /// 标品ID
        /// </summary>
        public long scItemId { get; set; }

        /// <summary>
        /// 渠道类型，淘宝为：taobao，京东为：jd，饿了么为：ELEME
        /// Enum: taobao jd ELEME
        /// </summary>
        public string channelType { get; set; }

        /// <summary>
        /// 视频ID，可以通过视频空间(http://open.taobao.com/api.htm?docId=25419&docType=2)接口获取指定图片地址
        /// </summary>
        public string video { get; set; }

        /// <summary>
        /// SKU属性信息
        /// </summary>
        public ScItemUpdateSkuInfos[] skuInfos { get; set; }
    }

    /// <summary>
    /// ScItemUpdate（指南）
    /// </summary>
    public static class ScItemUpdateGuide
    {
        /// <summary>
        /// ScItemUpdateRequest对象转ScItemUpdateResponse
        /// </summary>
        /// <param name="scItemUpdateRequest"></param>
        /// <returns></returns>
		public static ScItemUpdateResponse ConvertScItemUpdateResponse(this ScItemUpdateRequest scItemUpdateRequest)
        {
            ScItemUpdateResponse scItemUpdateResponse = new ScItemUpdateResponse();

            return scItemUpdateResponse;
        }
    }
}
