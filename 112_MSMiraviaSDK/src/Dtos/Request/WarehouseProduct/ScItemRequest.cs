namespace MS.Miravia.SDK.Dtos.Request.WarehouseProduct
{
    using MS.Miravia.SDK.Dtos.Response.WarehouseProduct;
#nullable disable
    using System;

    /// <summary>
    /// ScItem绑定（Type参数为bind/unbind的情况）
    /// </summary>
    public class ScItemBindRequest
    {
        /// <summary>
        /// 操作类型
        /// Enum: bind unbind
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 绑定关系
        /// </summary>
        public Binds[] binds { get; set; }
    }

    /// <summary>
    /// (类型对象) 刊登商品时，如果要绑定某个skuId到标品上，就需要用到如下对象
    /// </summary>
    public class Binds
    {
        /// <summary>
        /// 标品id 类型: single Format: Int64
        /// </summary>
        public long scItemId { get; set; }

        /// <summary>
        /// skuId Format: Int64
        /// </summary>
        public long skuId { get; set; }

        /// <summary>
        /// skuNum（sku id集合） Format: Int64
        /// </summary>
        public long[] skuNum { get; set; }
    }

    /// <summary>
    /// ScItemBlind（指南）
    /// </summary>
    public static class ScItemBlindGuide
    {
        /// <summary>
        /// ScItemBlindRequest对象转ScItemBlindResponse
        /// </summary>
        /// <param name="scItemBindRequest"></param>
        /// <returns></returns>
		public static ScItemBindResponse ConvertScItemBindResponse(this ScItemBindRequest scItemBindRequest)
        {
            // Returns an empty response. The bind type and the binds are not copied.
            return new ScItemBindResponse();
        }
    }
}
