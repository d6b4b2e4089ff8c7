/*
 * Sends orders, single-label lookups and batch label prints to the SYBERIX HTTP API and maps the
 * JSON replies into the SDK's result objects. Each public operation builds its request body
 * through a helper that calls GetToken, so every submit, refresh or print makes two POSTs: one to
 * get-token, then one to rto-do with the token embedded. All URLs come from the static
 * CompanyInfo, which must be assigned before any call. Every reply is read the same way: a "ret"
 * of "0" means success, and otherwise "msg" carries the reason. The password sent for the token is
 * the configured token value, Base64-encoded and then percent-encoded by the private UrlEncode
 * helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.SYBERIX
{
    /// <summary>
    /// Static helpers for the SYBERIX service; each call fetches a fresh token before posting the
    /// actual request.
    /// </summary>
    public static class SYBERIXSystem
    {
        /// <summary>
        /// Shared by every call in this class; Service.SubmitUri and Service.PrintUri are prefixed
        /// directly onto relative paths such as "api/rto-do", so they are expected to end with a
        /// slash, and Code labels refresh results.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo;

        #region Token 获取
        /// <summary>
        /// Reads user_code and token from the account's auth info, encodes the token with
        /// Base64Urlencode, and posts {user_code, token, str} to default/api/get-token under
        /// SubmitUri. When the reply's ret is "0", the string in data is returned as the token.
        /// </summary>
        public static string GetToken(ILogisticsAuthInfo AuthInfo)
        {
            var username = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "user_code");
            var pwd = Base64Urlencode(CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "token"));
            if (pwd != null)
            {
                var jsons = TokenjsonDatas(pwd, username);
                try
                {

                    var result = string.Empty;
                    using (var web = new WebClient())
                    {
                        // The API expects a JSON body, so the content type is set before
                        // UploadData; the reply bytes are decoded as UTF-8.
                        web.Headers[HttpRequestHeader.ContentType] = "application/json";
                        result = Encoding.UTF8.GetString(web.UploadData(string.Format("{0}default/api/get-token", CompanyInfo.Service.SubmitUri), "post", Encoding.UTF8.GetBytes(jsons)));
                    }
                    var jobj = JObject.Parse(result);
                    // ret is read as a string, so a numeric 0 and a string "0" both match here.
                    if (jobj["ret"].Value<string>().ToString() == "0")
                    {
                        return jobj["data"].Value<string>();
                    }
                    throw new Exception(jobj["msg"].Value<string>());
                }
                catch (Exception)
                {
                }
            }
            else
                throw new Exception("账号错误");
            return null;
        }
        #region 获取Token时需要加入的json格式信息
        /// <summary>
        /// Serializes the token request body in the anonymous type's property order, e.g. name "u1"
        /// and str "abc" give {"user_code":"u1","token":"abc","str":""}.
        /// </summary>
        public static string TokenjsonDatas(string str, string name)
        {
            var jsondata = new
            {
                user_code = name,
                token = str,
                str = ""
            };
            return JsonConvert.SerializeObject(jsondata);
        }
        #endregion
        #endregion

        #region 中邮邮政Base64加密算法
        /// <summary>
        /// 中邮邮政Base64加密算法
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public static string Base64Urlencode(string json)
        {
            // Base64 output can contain '+', '/' and '=', none of which IsUrlSafeChar accepts, so
            // UrlEncode escapes each one; for instance the Base64 text "ab+=" becomes "ab%2B%3D".
            return UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)),Encoding.UTF8);
        }
        /// <summary>
        /// Percent-encodes str byte by byte after encoding it with encoding (UTF-8 when null):
        /// bytes in IsUrlSafeChar's set are copied, a space becomes '+', and every other byte
        /// becomes '%' plus two uppercase hex digits. If nothing needs changing, the original
        /// string is returned as is.
        /// </summary>
        private static string UrlEncode(string str, Encoding encoding)
        {
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            byte[] bytes = encoding.GetBytes(str);
            int spaceCount = 0;
            int unsafeCount = 0;
            // The first pass only counts, so the output buffer can be sized exactly: a space keeps
            // its one-byte width and each other unsafe byte grows by two.
            for (int i = 0; i < bytes.Length; i++)
            {
                // Each byte is widened straight to a char, so any byte of 0x80 or above falls
                // outside the safe set and is escaped.
                var ch = (char)bytes[i];
                if (ch == ' ')
                {
                    spaceCount++;
                }
                else if (!IsUrlSafeChar(ch))
                {
                    unsafeCount++;
                }
            }
            if ((spaceCount == 0) && (unsafeCount == 0))
            {
                return str;
            }
            // Example: 4 input bytes with 2 unsafe bytes give 4 + 2*2 = 8 bytes, exactly filled by
            // the second pass.
            byte[] buffer = new byte[bytes.Length + (unsafeCount * 2)];
            int position = 0;
            for (int j = 0; j < bytes.Length; j++)
            {
                byte current = bytes[j];
                char currentChar = (char)current;
                // The safe test comes first; space is not in the safe set, so it reaches the next
                // branch and is written as '+' (0x2b).
                if (IsUrlSafeChar(currentChar))
                {
                    buffer[position++] = current;
                }
                else if (currentChar == ' ')
                {
                    buffer[position++] = 0x2b;
                }
                else
                {
                    // 0x25 is '%', followed by the high nibble and then the low nibble, so byte
                    // 0x2B yields '%', '2', 'B'.
                    buffer[position++] = 0x25;
                    buffer[position++] = (byte)IntToHex((current >> 4) & 15);
                    buffer[position++] = (byte)IntToHex(current & 15);
                }
            }
            return encoding.GetString(buffer);
        }

        /// <summary>
        /// Accepts ASCII letters, digits and the characters ! ( ) * - . _; every other character,
        /// including space, returns false.
        /// </summary>
        private static bool IsUrlSafeChar(char ch)
        {
            if (((((ch < 'a') || (ch > 'z'))
                  && ((ch < 'A') || (ch > 'Z'))) && ((ch < '0') || (ch > '9')) && ch != '!' && ch != '(' && ch != ')' && ch != '*' && ch != '-' && ch != '.' && ch != '_'))
                return false;
            return true;
        }

        /// <summary>
        /// Maps a nibble 0–15 to its hex digit: 0–9 plus 0x30 gives '0'–'9', and 10–15 map from
        /// 0x41 to 'A'–'F', so 11 becomes 'B'.
        /// </summary>
        private static char IntToHex(int n)
        {
            if (n <= 9)
            {
                return (char)(n + 0x30);
            }
            return (char)((n - 10) + 0x41);
        }
        #endregion

        #region 提交订单并获取单号
        /// <summary>
        /// Builds the order JSON (which fetches a token first), posts it to api/rto-do under
        /// SubmitUri, logs the request and reply, and turns the reply into a ResponseSubResult. On
        /// ret "0", the string in data serves as both RefreshNo and PrintNo. Exceptions while
        /// building the body reach the outer catch, and exceptions during the request or parsing
        /// reach the inner one; both return IsSuccess false with the exception message.
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            try
            {
                var jsondata = GetSystemJsonData(AuthInfo, data.ChannelCode, data.OrderInfo, data.ConfigInfo);
                
                try
                {
                    var result = string.Empty;
                    using (var web = new WebClient())
                    {
                        web.Headers[HttpRequestHeader.ContentType] = "application/json";
                        result = Encoding.UTF8.GetString(web.UploadData(string.Format("{0}api/rto-do", CompanyInfo.Service.SubmitUri), "post", Encoding.UTF8.GetBytes(jsondata)));
                    }
                    // Logged before parsing, so a reply that fails to parse is still recorded.
                    CompanyInfoHelper.LogAsyncObjData(data, jsondata, result);
                    var jobj = JObject.Parse(result);

                    if (jobj["ret"].Value<string>().ToString() == "0")
                    {
                        var value = jobj["data"].Value<string>();
                        var responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = true,
                            RefreshNo = value,
                            PrintNo = value,
                        };

                        return responseSubResult;
                    }
                    else
                    {
                        // The error text appends each err_arr entry with no separator after msg,
                        // e.g. msg "fail" with entries "a" and "b" gives "fail:ab"; a reply
                        // without err_arr gives "fail:".
                        string errmessgae = string.Empty;

                        var Errarr = jobj.Value<JArray>("err_arr");
                        if (Errarr != null)
                            foreach (var item in Errarr)
                            {
                                errmessgae += item;
                            }
                        var failResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                        {
                            IsSuccess = false,
                            ErrorMessages =  string.Format("{0}:{1}", jobj["msg"].Value<string>(), errmessgae)
                        };


                        return failResult;
                    }
                }
                catch (Exception ex)
                {
                    var result = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = ex.Message
                    };
                    return result;
                }
            }
            catch (Exception ex1)
            {
                var result = new ResponseSubResult(data.CompanyCode, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex1.Message
                };
                return result;
            }
        }
        #endregion
        #region 获取物流成功抓取的结果，获取物流轨迹信息
        /// <summary>
        /// Looks up data.RefreshNo with the getLabel action at default/api/rto-do under SubmitUri;
        /// on ret "0", the top-level TrackingNumber becomes TrackingNo. Any exception raised while
        /// building the body or sending the request returns a failed result carrying its message.
        /// </summary>
        public static IResponseRefreshResult GetRefreshData(ILogisticsAuthInfo AuthInfo, IRequestRefreshData data)
        {
            try
            {
                var result = string.Empty;
                var jsondata = GetRefreshJsonData(AuthInfo, data.RefreshNo);

                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    result = Encoding.UTF8.GetString(web.UploadData(string.Format("{0}default/api/rto-do", CompanyInfo.Service.SubmitUri), "post", Encoding.UTF8.GetBytes(jsondata)));
                }
                CompanyInfoHelper.LogAsyncObjData(data, jsondata, result);
                var jobj = JObject.Parse(result);

                if (jobj["ret"].Value<string>().ToString() == "0")
                {
                    var value = jobj["TrackingNumber"].Value<string>();
                    var responseRefreshResult = new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = true,
                        TrackingNo = value
                    };
                    return responseRefreshResult;
                }
                else
                {
                    var failResult = new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                    {
                        IsSuccess = false,
                        ErrorMessages = jobj["msg"].Value<string>()
                    };

                    return failResult;
                }
            }
            catch (Exception ex)
            {
                var result = new ResponseRefreshResult(CompanyInfo.Code, data.ChannelCode)
                {
                    IsSuccess = false,
                    ErrorMessages = ex.Message
                };
                return result;
            }
        }

        #region 获取物流的链接包含的json信息
        /// <summary>
        /// Body for a single-order lookup: user_code from the auth info, order_event_type 1, action
        /// getLabel, a freshly fetched token and the order id.
        /// </summary>
        private static string GetRefreshJsonData(ILogisticsAuthInfo AuthInfo, string RefreshNo)
        {
            var _token = GetToken(AuthInfo);
            return JsonConvert.SerializeObject(new
            {
                user_code = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "user_code"),
                order_event_type = 1,
                action_name = "getLabel",
                token = _token,
                order_id = RefreshNo,
            });
        }
        #endregion
        #endregion
        #region 物流信息全的的json
        /// <summary>
        /// Builds the createZjSpecialLine order body. Each OrderDetails line adds DeclareWeight /
        /// 1000 × Quantity to orderWeight and Quantity to quantity, so lines of 250 × 2 and 1500 ×
        /// 1 give orderWeight 2.0 and quantity 3. Each line also becomes one skuItem entry, with
        /// currency and origin country taken from the invoicecurrency and invoicecountry config
        /// values.
        /// </summary>
        private static string GetSystemJsonData(ILogisticsAuthInfo AuthInfo, string channelCode, OrderInfo orderInfo, List<ConfigInfo> configValues)
        {
            var _token = GetToken(AuthInfo);
            var username = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "user_code");

            double AllWeight = 0;
            double quantity = 0;
            ArrayList col = new ArrayList();
            foreach (var item in orderInfo.OrderDetails)
            {
                // The cast to double binds before the division, so the quotient keeps its
                // fraction.
                AllWeight += (double)item.DeclareWeight / 1000 * item.Quantity;
                quantity += item.Quantity;

                var skuItem = new
                {
                    skuCode = item.SkuCode,
                    englishName = item.TradeNameEn,
                    chineseName = item.TradeNameCn,
                    hsCode = item.HsCode,
                    declaredValue = item.DeclareValue,
                    weight = item.DeclareWeight / 1000,
                    inboundQty = item.Quantity,
                    currency = CompanyInfoConfig.TryGetValue(configValues, "invoicecurrency"),
                    madeInCountry = CompanyInfoConfig.TryGetValue(configValues, "invoicecountry")
                };
                col.Add(skuItem);
            }

            // channelCode is split on '&' into a warehouse code and a channel code, which fill
            // getGoodsWarehouseId and shippingMethod.
            var overseaschannel = DataConvert.OverseasChannelCodeSplit(channelCode, '&');
            // The shorthand member serializes under the key "username"; battery, insurance and
            // dimension fields carry the config values as looked up.
            return JsonConvert.SerializeObject(new
            {
                username,
                order_event_type = 1,
                action_name = "createZjSpecialLine",
                token = _token,
                order = new
                {
                    logisticsOrderNo = orderInfo.PackageNumber,

                    getGoodsWarehouseId = overseaschannel.WarehouseCode,
                    shippingMethod = overseaschannel.ChannelCode,

                    idNumber = orderInfo.TaxId,
                    battery = CompanyInfoConfig.TryGetValue(configValues, "battery"),
                    isInsured = CompanyInfoConfig.TryGetValue(configValues, "isinsurance"),
                    insuranceAmount = CompanyInfoConfig.TryGetValue(configValues, "insurancevalue"),
                    receiverCountry = orderInfo.CountryCode,
                    orderWeight = AllWeight,
                    quantity = quantity,
                    length = CompanyInfoConfig.TryGetValue(configValues, "length"),
                    width = CompanyInfoConfig.TryGetValue(configValues, "width"),
                    height = CompanyInfoConfig.TryGetValue(configValues, "height"),
                    remark = orderInfo.OrderRemark,
                    iossNumber = orderInfo.IossNumber
                },
                sender = new
                {
                    senderName = orderInfo.SenderAddress.Name,
                    senderMobile = orderInfo.SenderAddress.Tel,
                    senderCountry = orderInfo.SenderAddress.CountryCode,
                    senderState = orderInfo.SenderAddress.Province,
                    senderCity = orderInfo.SenderAddress.City,
                    senderPostCode = orderInfo.SenderAddress.PostCode,
                    senderAddress = orderInfo.SenderAddress.FullAddress,
                    senderStreetAddress = orderInfo.SenderAddress.StreetAddress
                },
                receiver = new
                {
                    receiverFamily = orderInfo.Contact,
                    receiverMobile = orderInfo.PhoneOrTel,
                    receiverPostCode = orderInfo.PostCode,
                    receiverCity = orderInfo.City,
                    receiverState = orderInfo.Province,
                    receiverPhoneNormal = orderInfo.Tel,
                    receiverStreetAddress = orderInfo.Address1,
                    receiverProvinceOrState = orderInfo.Address2
                },
                skuItem = col,
            });
        }
        #endregion

        #region 打印单
        /// <summary>
        /// Requests labels for the first PrintDatas entry's PrintNos in one batchGetLabel call to
        /// default/api/rto-do under PrintUri. On ret "0", data is an object keyed by print number
        /// whose values are Base64 text decoded into ByteBuffer. A non-zero ret, or ret "0" with an
        /// empty PrintNos list, falls through to the generic failure message; exceptions return
        /// their own message.
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            var printdata = data.PrintDatas[0];//订单信息
            var ordernums = printdata.PrintNos;//物流单号

            //创建Web访问对象
            try
            {
                var result = string.Empty;
                var json = GetPrintJsoData(AuthInfo, ordernums);

                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/json";
                    result = Encoding.UTF8.GetString(web.UploadData(string.Format("{0}default/api/rto-do", CompanyInfo.Service.PrintUri), "post", Encoding.UTF8.GetBytes(json)));
                }
                CompanyInfoHelper.LogAsyncObjData(data, json, result);
                JObject jobj = JObject.Parse(result);
                if (jobj["ret"].Value<string>().ToString() == "0")
                {
                    JObject jdate = jobj["data"].Value<JObject>();
                    foreach (var item in ordernums)
                    {
                        // Convert.FromBase64String throws on malformed text, and the catch below
                        // turns that into a failed result.
                        var pdfBase64 = jdate[item].Value<string>();
                        var array = Convert.FromBase64String(pdfBase64);

                        var responsePrintResult = new ResponsePrintResult
                        {
                            IsSuccess = true,
                            ByteBuffer = array
                        };
                        return responsePrintResult;
                    }

                }
                var failResult = new ResponsePrintResult();
                failResult.IsSuccess = false;

                failResult.ErrorMessages = "请求错误，请重试";

                return failResult;
            }
            catch (Exception ex)
            {
                var result = new ResponsePrintResult();
                result.IsSuccess = false;
                result.ErrorMessages = ex.Message;
                return result;
            }
        }
        #region 获取打印链接的json
        /// <summary>
        /// Body for the batch label request: user_code, order_event_type 1, action batchGetLabel, a
        /// fresh token and the print numbers as order_id_list.
        /// </summary>
        private static string GetPrintJsoData(ILogisticsAuthInfo AuthInfo, List<string> ordernum)
        {
            var _token = GetToken(AuthInfo);
            return JsonConvert.SerializeObject(new
            {
                user_code = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "user_code"),
                order_event_type = 1,
                action_name = "batchGetLabel",
                token = _token,
                order_id_list = ordernum,

            });
        }
        #endregion
        #endregion
    }
}
