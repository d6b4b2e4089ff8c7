namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
#nullable disable
    using System;

    /// <summary>
    /// ScItemQuery（查询scItem分页接口）
    /// </summary>
    public class ScItemQueryRequest
    {
        /// <summary>
        /// 条形码 注：京东渠道时传入，其他渠道不需要传入；
        /// </summary>
        public string barcode { get; set; }

        /// <summary>
        /// 是否查询并获取SKU价格
        /// </summary>
        public bool queryPrice { get; set; }

        /// <summary>
        /// 是否查询并获取SKU库存
        /// </summary>
        public bool queryStock { get; set; }

        /// <summary>
        /// 搜索类型 ItemModify（标品属性） Order（订单） ShowcaseCenter（主会场）
        /// Default: ItemModify
        /// </summary>
        public string searchType { get; set; }

        /// <summary>
        /// scItem状态 不区分大小写
        /// Enum: ValidForBind AuditInProcess AuditFailed 其他未知状态则返回无效状态
        /// </summary>
        public string status { get; set; }

        /// <summary>
        /// 页数 Format: Int32
        /// </summary>
        public string currentPage { get; set; }

        /// <summary>
        /// 每页返回数量 Format: Int32
        /// </summary>
        public string pageSize { get; set; }

        /// <summary>
        /// 跳过数量
        /// Format: Int32
        /// </summary>
        public string skipCount { get; set; }

        /// <summary>
        /// 渠道类型 淘宝为：taobao，京东为：jd，饿了么为：ELEME
        /// Enum: taobao jd ELEME
        /// </summary>
        public string channelType { get; set; }
    }

    /// <summary>
    /// ScItemQueryRequest（指南）
    /// </summary>
    public static class ScItemQueryRequestGuide
    {
        /// <summary>
        /// ScItemQueryRequest对象转ScItemQueryResponse
        /// </summary>
        /// <param name="scItemQueryRequest"></param>
        /// <returns></returns>
		public static ScItemQueryResponse ConvertScItemQueryResponse(this ScItemQueryRequest scItemQueryRequest)
        {
            // Returns an empty response. No field is copied from the request.
            return new ScItemQueryResponse();
        }
    }
}
