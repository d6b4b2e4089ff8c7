/*
 * Calls the Lazada seller REST API for shipment work: listing shipment providers, declaring order
 * items ready to ship, packing order items and fetching shipping documents. Each method puts the
 * access token into a PublicParams and turns it into a parameter dictionary. It adds its own
 * fields, signs the whole dictionary with GetSigna.SignRequest for its API path, appends the sign,
 * and sends the request through connection to the shared base address plus that path. The three
 * methods that take a token turn an empty reply or any thrown exception into a failed result
 * object instead of throwing, so their callers check IsSuccess rather than catching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ms.Lazada.Model;
using Ms.Lazada.Model.Response;
using Ms.Lazada.Sdk.API;
using Ms.Lazada.Sdk.Model.Response;

namespace Ms.Lazada
{
    /// <summary>
    /// 获取物流信息
    /// </summary>
    public static class GetLogisticsCompany
    {
        /// <summary>
        /// Built once, when the class is first used: the Malaysia service address from UrlUtility
        /// with "rest" appended. Each method appends its API path to it, so "/order/rts" is sent to
        /// that address plus "/order/rts".
        /// </summary>
        private static readonly string url = UrlUtility.Instance.MalaysiaService + @"rest";
        /// <summary>
        /// 获取物流公司列表
        /// </summary>
        /// <returns></returns>
        public static string GetLogisticsDetails()
        {
            string ApiName = "/shipment/providers/get";

            PublicParams model = new PublicParams()
            {
                access_token = "YOUR_ACCESS_TOKEN"
            };

            IDictionary<string, object> params1 = connection.ToIDictionary(model);
            // The signature is computed before "sign" is in the dictionary, so the sign value
            // never covers itself; adding it first would change what is signed.
            model.sign = GetSigna.SignRequest(params1, ApiName);

            params1.Add("sign", model.sign);

            // Unlike the other methods, this one returns the raw response text unparsed and
            // catches no exception.
            return connection.Get(url + ApiName, params1);
        }
        /// <summary>
        /// 声明发货
        /// </summary>
        /// <param name="model">请求参数</param>
        /// <returns></returns>
        public static ReturnAliModel GetLazadaLogisticsInfo(LogisticsReuModel model, string token)
        {
            ReturnAliModel Res = new ReturnAliModel();
            try
            {
                string ApiName = "/order/rts";
                PublicParams PubM = new PublicParams()
                {
                    access_token = token
                };
                IDictionary<string, object> Params = connection.ToIDictionary(PubM);

                // Item ids are sent as one bracketed string, for example ids 101 and 102 become
                // "[101,102]" and an empty list becomes "[]".
                string OrderItemAllId = "[" + string.Join(",", model.OrderItemIds) + "]";

                Params.Add("delivery_type", model.DeliveryType);
                Params.Add("order_item_ids", OrderItemAllId);
                Params.Add("shipment_provider", model.ShipmentProvider);
                Params.Add("tracking_number", model.TrackingNumber);

                // Every request field must already be in Params here, because fields added after
                // signing are not covered by the signature.
                PubM.sign = GetSigna.SignRequest(Params, ApiName);
                Params.Add("sign", PubM.sign);
                string result = connection.Post(url + ApiName, Params);
                // An empty reply is reported as a connection timeout with a fixed message, and
                // nothing is deserialized.
                if (result == "")
                {
                    Res.IsSuccess = false;
                    Res.Error = "声明发货请求连接超时！";
                    return Res;
                }

                System.Web.Script.Serialization.JavaScriptSerializer Jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                LogisticsResModel model1 = Jss.Deserialize<LogisticsResModel>(result);
                // The API reports success with code "0"; any other code is copied into Res along
                // with the API's own message.
                if (model1.code == "0")
                {
                    Res.IsSuccess = true;
                    Res.Code = model1.code;
                }
                else
                {
                    Res.IsSuccess = false;
                    Res.Code = model1.code;
                    Res.Error = model1.message;
                }

            }
            catch (Exception ex)
            {
                // Failures such as a null id list passed to string.Join or an unreadable reply end
                // up here, leaving Res.Code unset and carrying only the exception message.
                Res.IsSuccess = false;
                Res.Error = ex.Message;
            }
            return Res;
        }

        /// <summary>
        /// 打包发货
        /// </summary>
        /// <param name="model">请求参数</param>
        /// <returns></returns>
        public static ReturnAliFrontModel GetLazadaLogisticsFrontInfo(LogisticsFrontResModel model, string token)
        {
            ReturnAliFrontModel Res = new ReturnAliFrontModel();
            try
            {
                string ApiName = "/order/pack";
                PublicParams PubM = new PublicParams()
                {
                    access_token = token
                };
                IDictionary<string, object> Params = connection.ToIDictionary(PubM);

                // Same bracketed id format as the ready-to-ship call, but this request carries
                // only the provider and delivery type, with no tracking number.
                string OrderItemAllId = "[" + string.Join(",", model.OrderItemIds) + "]";

                Params.Add("order_item_ids", OrderItemAllId);
                Params.Add("shipping_provider", model.ShippingProvider);
                Params.Add("delivery_type", model.DeliveryType);

                PubM.sign = GetSigna.SignRequest(Params, ApiName);
                Params.Add("sign", PubM.sign);
                string result = connection.Post(url + ApiName, Params);
                if (result == "")
                {
                    Res.IsSuccess = false;
                    Res.Error = "打包发货请求连接超时！";
                    return Res;
                }
                System.Web.Script.Serialization.JavaScriptSerializer Jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                LogisticsFrontReuModel model1 = Jss.Deserialize<LogisticsFrontReuModel>(result);
                if (model1.code == "0")
                {
                    Res.IsSuccess = true;
                    Res.Code = model1.code;
                    // On success the packed order items are copied into DateList; a reply without
                    // data throws here, and the catch turns it into a failure.
                    Res.DateList = model1.data.order_items.ToList();
                }
                else
                {
                    Res.IsSuccess = false;
                    Res.Code = model1.code;
                    Res.Error = model1.message;
                }
            }
            catch (Exception ex)
            {
                Res.IsSuccess = false;
                Res.Error = ex.Message;
            }
            return Res;
        }
        /// <summary>
        /// 获取物流快递单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static GetDocumentResponse GetDocument(GetDocumentReques model, string token)
        {
            GetDocumentResponse Res = new GetDocumentResponse();
            try
            {
                string ApiName = "/order/document/get";
                PublicParams PubM = new PublicParams()
                {
                    access_token = token
                };
                IDictionary<string, object> Params = connection.ToIDictionary(PubM);

                string OrderItemAllId = "[" + string.Join(",", model.OrderItemIds) + "]";

                Params.Add("order_item_ids", OrderItemAllId);
                Params.Add("doc_type", model.DocType);

                PubM.sign = GetSigna.SignRequest(Params, ApiName);
                Params.Add("sign", PubM.sign);

                string result = connection.Post(url + ApiName, Params);
                if (result == "")
                {
                    Res.IsSuccess = false;
                    Res.message = "打印面单请求连接超时！";
                    return Res;
                }

                System.Web.Script.Serialization.JavaScriptSerializer Jss = new System.Web.Script.Serialization.JavaScriptSerializer();
                // On success the deserialized reply is returned as it is, so its fields come only
                // from the JSON. Res is filled only on an empty reply or an exception.
                return Jss.Deserialize<GetDocumentResponse>(result);
            }
            catch (Exception ex)
            {
                Res.IsSuccess = false;
                Res.message = ex.Message;
            }
            return Res;
        }
    }
}
