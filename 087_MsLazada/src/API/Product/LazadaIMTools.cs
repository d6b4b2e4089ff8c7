/*
 * Wraps Lazada Open Platform calls for an IM app: building the shop authorization link, creating
 * and refreshing tokens, pushing notifications, reading and sending chat messages, looking up
 * orders and listing seller vouchers. The constructor fixes the IM key pair, access token and
 * country endpoint once, so one instance serves one shop on one country site. Each API method
 * starts a dictionary from a fresh PublicParams, adds its credential and app key, then adds its
 * own values. It signs everything with the app secret last and deserializes the JSON reply into
 * the matching response type.
 */
using Ms.Lazada.Sdk.Common;
using Ms.Lazada.Sdk.Model.IMRequest;
using Ms.Lazada.Sdk.Model.IMResponse;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ms.Lazada.API.Product
{
    /// <summary>
    /// LAZADA 工具箱
    /// </summary>
    public class LazadaIMTools : LazadaToolBase
    {
        /// <summary>
        /// Passes true for the IM flag, so the base swaps the default key pair for the IM pair. As
        /// a result, every app_key and signature produced by this class belongs to the IM app,
        /// while the access token and country are kept as given.
        /// </summary>
        public LazadaIMTools(string accessToken, CountryEnum countryCode) : base(accessToken, countryCode, true)
        { }


        #region 授权

        /// <summary>
        /// 授权跳转页面
        /// </summary>
        /// <returns>跳转地址</returns>
        public string ShopAuthorize()
        {
            try
            {
                // Fills {0} of the template with the redirect URL and {1} with the app key, which
                // after this constructor is the IM key. No request is made; the caller sends the
                // user to the returned address, and the code obtained there is the input that
                // GetShopInfo expects.
                return string.Format(_authurl, _redirectUrl, _appkey);
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message, so callers cannot catch
                // by the original exception type, and the original stack is not attached as an
                // inner exception.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ShopModel GetShopInfo(string code)
        {
            try
            {
                string apiName = "/auth/token/create";
                PublicParams publicParams = new PublicParams();
                // The sign_method value is later read with the dictionary indexer, so the
                // dictionary built from PublicParams must contain that key; the ?. only guards a
                // null value, not an absent key.
                IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
                // No access_token is added here: this call exchanges the one-time authorization
                // code for tokens, so none exists yet.
                sysParams.Add("code", code);
                sysParams.Add("app_key", _appkey);
                // Signing comes after every other parameter has been added and before sign itself
                // is inserted, so the signature covers exactly the parameters that are sent; a
                // parameter added after this line would go out unsigned.
                publicParams.sign = Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName);
                sysParams.Add("sign", publicParams.sign);
                // Token calls go to the fixed auth host through ApiUrlHelper.GetUrl, not to the
                // per-country _apiUrl, so they do not depend on the country chosen at
                // construction.
                string resultJson = connection.Get(ApiUrlHelper.GetUrl("https://auth.lazada.com/rest") + apiName, sysParams);
                return JsonConvert.DeserializeObject<ShopModel>(resultJson);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 刷新Token
        /// </summary>
        /// <param name="refreshToken">刷新token</param>
        /// <returns></returns>
        public ShopModel RefreshShopInfo(string refreshToken)
        {
            try
            {
                string apiName = "/auth/token/refresh";
                PublicParams publicParams = new PublicParams();
                IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
                // The refresh token takes the place of the authorization code; host, signing order
                // and the ShopModel result are the same as in GetShopInfo.
                sysParams.Add("refresh_token", refreshToken);
                sysParams.Add("app_key", _appkey);
                publicParams.sign = Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName);
                sysParams.Add("sign", publicParams.sign);
                string resultJson = connection.Get(ApiUrlHelper.GetUrl("https://auth.lazada.com/rest") + apiName, sysParams);
                return JsonConvert.DeserializeObject<ShopModel>(resultJson);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 消息

        #region 国际 发送push消息

        /// <summary>
        /// 发送push消息 https://open.lazada.com/apps/doc/api?path=/miniprogram/message/sendpush
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>SendNotificationResponse 详情请查看response内容</returns>
        public SendNotificationResponse SendNotification(SendNotificationRequest request)
        {

            string apiName = "/miniprogram/message/sendpush";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // Flattens the caller's request object into a second dictionary, which is then merged
            // into the signed parameters.
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                // Only non-null values are copied, so unset optional fields are neither sent nor
                // included in the signature.
                if (dic.Value != null)
                {
                    // IDictionary.Add throws ArgumentException when the key already exists. A
                    // request property whose key matches a public parameter, access_token or
                    // app_key therefore fails here rather than overriding it.
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            // The signature is computed over the merged set, so it must come after the loop;
            // sign_method is read from the same dictionary so the server and the signer agree on
            // the method.
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint chosen in the constructor, with the parameters
            // passed to connection.Get.
            return JsonConvert.DeserializeObject<SendNotificationResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 国际 获取会话列表

        /// <summary>
        /// 获取会话列表 https://open.lazada.com/apps/doc/api?path=/im/session/list
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>GetSessionListResponse 详情请查看response内容</returns>
        public GetSessionListResponse GetSessionList(GetSessionListRequest request)
        {

            string apiName = "/im/session/list";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // Same merge as SendNotification; a null request property is skipped, so paging or
            // filter fields left unset fall back to whatever the server does when they are absent.
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null)
                {
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint and deserialized into GetSessionListResponse.
            return JsonConvert.DeserializeObject<GetSessionListResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 国际 获取会话详情

        /// <summary>
        /// 获取会话详情 https://open.lazada.com/apps/doc/api?path=/im/session/get
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>GetSessionDetailResponse 详情请查看response内容</returns>
        public GetSessionDetailResponse GetSessionDetail(GetSessionDetailRequest request)
        {

            string apiName = "/im/session/get";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // Request values are merged after access_token and app_key, so those two keys cannot
            // be supplied through the request without Add throwing.
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null)
                {
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint and deserialized into GetSessionDetailResponse.
            return JsonConvert.DeserializeObject<GetSessionDetailResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 国际 获取会话内的消息内容

        /// <summary>
        /// 获取会话内的消息内容 https://open.lazada.com/apps/doc/api?path=/im/message/list
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>GetMessagesResponse 详情请查看response内容</returns>
        public GetMessagesResponse GetMessages(GetMessagesRequest request)
        {

            string apiName = "/im/message/list";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // Only non-null request values take part in the signature, so the signed set changes
            // with which fields the caller fills in.
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null)
                {
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint and deserialized into GetMessagesResponse.
            return JsonConvert.DeserializeObject<GetMessagesResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 国际 发送消息

        /// <summary>
        /// 发送消息 https://open.lazada.com/apps/doc/api?path=/im/message/send
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>SendMessageResponse 详情请查看response内容</returns>
        public SendMessageResponse SendMessage(SendMessageRequest request)
        {

            string apiName = "/im/message/send";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null)
                {
                    // Same null filter as the read calls; an empty message field left null is
                    // dropped rather than sent as an empty value.
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Unlike the list, detail and message reads, sending a message goes out through
            // connection.Post; the signed parameter set is built the same way.
            return JsonConvert.DeserializeObject<SendMessageResponse>(connection.Post(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 国际 更新会话已读状态

        /// <summary>
        /// 更新会话已读状态 https://open.lazada.com/apps/doc/api?path=/im/session/read
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>ReadSessionResponse 详情请查看response内容</returns>
        public ReadSessionResponse ReadSession(ReadSessionRequest request)
        {

            string apiName = "/im/session/read";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null)
                {
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Marking a session read also uses connection.Post.
            return JsonConvert.DeserializeObject<ReadSessionResponse>(connection.Post(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 国际 消息撤回

        /// <summary>
        /// 消息撤回 https://open.lazada.com/apps/doc/api?path=/im/message/recall
        /// </summary>
        /// <param name="request">有详细的参数说明</param>
        /// <returns>MessageRecallResponse 详情请查看response内容</returns>
        public MessageRecallResponse MessageRecall(MessageRecallRequest request)
        {

            string apiName = "/im/message/recall";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null)
                {
                    sysParams.Add(dic.Key, dic.Value);
                }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Recalling a message uses connection.Post like the other chat calls that change
            // state.
            return JsonConvert.DeserializeObject<MessageRecallResponse>(connection.Post(_apiUrl + apiName, sysParams));
        }

        #endregion

        #endregion

        #region 订单
        /// <summary>
        /// 该API用于通过多叉的交易号查询交易订单
        /// </summary>
        ///<param name="model"></param>
        /// <returns></returns>
        public GetOrdersResponse GetOrders(GetOrdersRequest model)
        {
            string apiName = "/orders/get";
            PublicParams publicParams = new PublicParams();
            //获取所有非空的属性
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // The caller's model is flattened the same way as the chat requests; only non-null
            // values are added to the signed set.
            var requestParams = connection.ToIDictionary(model);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null) { sysParams.Add(dic.Key, dic.Value); }
            }

            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint and deserialized into GetOrdersResponse.
            return JsonConvert.DeserializeObject<GetOrdersResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }

        /// <summary>
        /// API通过OrderItemId来返回该订单所有的商品细节。
        /// /order/items/get
        /// </summary>
        ///<param name="request">所有的属性都可以不赋值</param>
        /// <returns></returns>
        public GetOrderItemsResponse GetOrderItems(GetOrderItemsRequest request)
        {
            string apiName = "/order/items/get";
            PublicParams publicParams = new PublicParams();
            //获取所有非空的属性
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // Because null values are skipped, a request with nothing set adds no parameters, and
            // the call goes out with only the public parameters, token and app key.
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null) { sysParams.Add(dic.Key, dic.Value); }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint and deserialized into GetOrderItemsResponse.
            return JsonConvert.DeserializeObject<GetOrderItemsResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }


        /// <summary>
        /// API 通过多个订单ID批量获取多个订单的订单项。支持每批最多50个订单ID的订单项查询。
        /// </summary>
        /// <param name="orders">订单ID List</param>
        /// <returns></returns>
        public GetOrdersItemsResponse GetOrdersItems(long[] orders)
        {
            string apiName = "/orders/items/get";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // The ids go out as one JSON array string, for example the orders 101 and 202 become
            // the value [101,202]. A null array serializes to the text null and is still sent. No
            // count check happens here, so the batch size is left to the caller.
            sysParams.Add("order_ids", JsonConvert.SerializeObject(orders));
            // The JSON text, not the array, is what gets signed, so the signature matches the
            // value actually sent.
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            return JsonConvert.DeserializeObject<GetOrdersItemsResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }

        #endregion

        #region 营销

        /// <summary>
        /// API用于返回卖家优惠券列表。
        /// /promotion/vouchers/get
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SellerVoucherListResponse GetSellerVoucherList(SellerVoucherListRequest request)
        {
            string apiName = "/promotion/vouchers/get";
            PublicParams publicParams = new PublicParams();
            IDictionary<string, object> sysParams = connection.ToIDictionary(publicParams);
            sysParams.Add("access_token", AccessToken);
            sysParams.Add("app_key", _appkey);
            // Voucher filters come from the request object, merged with the same non-null rule as
            // the order calls.
            var requestParams = connection.ToIDictionary(request);
            foreach (var dic in requestParams)
            {
                if (dic.Value != null) { sysParams.Add(dic.Key, dic.Value); }
            }
            sysParams.Add("sign", Common.SignTopRequest(sysParams, null, _appSecret, sysParams["sign_method"]?.ToString(), apiName));
            // Sent by GET to the country endpoint and deserialized into SellerVoucherListResponse;
            // like the chat and order calls it has no try/catch, so exceptions from the connection
            // or deserializer reach the caller unchanged.
            return JsonConvert.DeserializeObject<SellerVoucherListResponse>(connection.Get(_apiUrl + apiName, sysParams));
        }
        #endregion
    }
}
