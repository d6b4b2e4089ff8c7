/*
 * Reads and writes order remarks through the Qimen AliExpress merchant remark requests. Every
 * request uses BizType 0 and the shop's ShopIdentity as Id. Each response is logged and passed to
 * ApiHelper.HandleError before its result is read. One shared instance is exposed through Current.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;
using QimenCloud.Api;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace JSON.GTA.Ali.API
{
    public class OrderRemarkApi
    {
        public static OrderRemarkApi Current { get; }= new OrderRemarkApi();
        /// <summary>
        /// Order ids are joined into one comma list, so {11, 12} becomes "11,12". Only remarks with
        /// non-blank content appear, keyed by RemarkId, and a repeated id keeps the last content.
        /// </summary>
        public Dictionary<long, string> QueryOrderRemarks(OnlineShop shop, long[] orderIds)
        {
            //订单备注：0（订单备注）1（清关备注）
            var request = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressMerchantQueryremarksRequest()
            {
              
                Id = shop.ShopIdentity,
                BizType = 0,
                RemarkIds = string.Join(",",orderIds),
            };
            var response = ApiHelper.GetQmApi(shop).MerchantQueryremarks(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(),response);
            ApiHelper.HandleError(response, shop);
            var dict = new Dictionary<long, string>();
            foreach (var item in response.Result.Datas)
            {
                if (!string.IsNullOrWhiteSpace(item.Content))
                {
                    dict[item.RemarkId] = item.Content;
                }
            }
            return dict;
        }

        public string QueryOrderRemark(OnlineShop shop, long orderId)
        {
            //订单备注：0（订单备注）1（清关备注）
            var request = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressMerchantQueryremarkRequest()
            {
                Id = shop.ShopIdentity,
                BizType = 0,
                RemarkId = orderId,
            };
            var response = ApiHelper.GetQmApi(shop).MerchantQueryremark(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(),response);
            ApiHelper.HandleError(response, shop);
            // Returns null when the response, its result or its data is missing.
            return response?.Result?.Data?.Content;
        }

        public bool SaveOrderRemark(OnlineShop shop, long orderId, string content)
        {
            // Any exception triggers a retry, up to three retries 200 ms apart, which makes four
            // attempts in all. After the last failure a message is shown and the exception is
            // rethrown.
            int count = 0;
            while (true)
            {
                try
                {
                    //订单备注：0（订单备注）1（清关备注）
                    var request = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressMerchantSaveremarkRequest()
                    {
                        Id = shop.ShopIdentity,
                        BizType =0,
                        Content = content,
                        RemarkId = orderId,
                    };
                    var response = ApiHelper.GetQmApi(shop).MerchantSaveremark(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, shop);
                    // Success means the result's ErrorCode is exactly "0". Any other code returns
                    // false without a retry.
                    return response.Result.ErrorCode == "0";
                }
                catch (Exception)
                {
                    if (count < 3)
                    {
                        System.Threading.Thread.Sleep(200);
                        ++count;
                        continue;
                    }
                    else
                    {
                        UserInterfaceFactory.Message.ShowMessage($"订单号：{orderId}，备注：{content}，上传失败");
                        throw;
                    }
                }
            }
        }
    }
}
