/*
 * Reuses the price result classes, so stock results come back in entries shaped for prices.
 */
using System.Collections.Generic;
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class UpdateStockeResponseModel
    {
        public List<Failure_list> failure_list { get; set; }  // 失败列表
        public List<Success_list> success_list { get; set; }  // 成功列表
    }
}
