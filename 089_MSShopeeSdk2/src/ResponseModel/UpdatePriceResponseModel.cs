/*
 * Models a bulk price update result: failed models with reasons and successful models with their
 * price.
 */
using System.Collections.Generic;
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class UpdatePriceResponseModel
    {
        public List<Failure_list> failure_list { get; set; }  // (可以为空）
        public List<Success_list> success_list { get; set; }  // 成功修改的店铺SKU，和对应的价格
    }
    public class Failure_list
    {
        public long model_id { get; set; }  // 商品型号ID
        public string failed_reason { get; set; }  // 失败原因
    }
    /// <summary>
    /// UpdateStockeResponseModel also uses this class, so any field added here shows up in both
    /// replies.
    /// </summary>
    public class Success_list
    {
        public long model_id { get; set; }  // 商品型号ID
        public double original_price { get; set; }  // 商品型号ID修改后的价格，币种为概览功能对应的币种
        public int normal_stock { get; set; } // Shopee可售库存，如果是CBSC卖家，返回0
    }
}
