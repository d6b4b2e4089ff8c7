/*
 * Adapts submit, print and channel-list calls to a form-posted API whose requests carry a sign
 * made from a shortened MD5 digest. The JLGJ provider validates input and calls the static
 * JLGJSystem, which builds the order JSON and posts it through RequestClient with a command name.
 * Replies are read from result_code, where "0" means success, and from body, which holds JSON as a
 * string and is parsed a second time. NewWebClient gives each request a 10-second timeout.
 * Printing makes no request: the label path returned on submit is stored as the print number and
 * handed back as the label URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Exceptions;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.JLGJ
{
    public class NewWebClient : WebClient
    {
        public NewWebClient(int timeout)
        {
            this.Timeout = timeout;
        }

        public int Timeout { get; set; }

        /// <summary>
        /// WebClient has no timeout setting of its own, so each request it creates gets Timeout in
        /// milliseconds here; 10000 gives 10 seconds.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var wr = base.GetWebRequest(address);
            wr.Timeout = Timeout;
            return wr;
        }
    }

    class JLGJ : LogisticsProviderBase
    {
        readonly ILogisticsCompanyInfo _companyInfo;

        public JLGJ(ILogisticsAuthInfo logisticsAuthInfo)
            : base(logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
            // Stored in a static field shared by every JLGJ instance; requests resolve their URIs
            // from the auth info they are given.
            JLGJSystem.CompanyInfo = _companyInfo;
        }
        public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
        {
            if (requestSubLogisticsData?.OrderInfo == null)
            {
                throw new RequestParamException("SubData_NULL", "请求数据不能为空!");
            }

            // The auth info is passed on with each call, so every request signs with this
            // instance's appId and appSecret.
            var submitData = JLGJSystem.GetSubmitData(LogisticsAuthInfo, requestSubLogisticsData);

            return submitData;
        }

        public override List<JsonChannel> GetLogisticsChannels()
        {
            var Channels = JLGJSystem.GetLogisticsChannels(LogisticsAuthInfo);
            return Channels;
        }

        public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
        {
            if (requestPrintData == null)
            {
                throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");
            }
            if (requestPrintData.PrintDatas == null || !requestPrintData.PrintDatas.Any())
            {
                throw new RequestParamException("PrintNo_Null", "打印单号不能为空!");
            }

            // The print data is the only input, because the URL was already returned by the submit
            // call.
            var printInfos = JLGJSystem.GetPrintResult(requestPrintData);

            return printInfos;
        }
    }

    public static class JLGJSystem
    {
        public const string version = "1.4";
        public const string encrypttype = "0";
        public const string reqUuid = "7f68dd41-4536-4612-9adf-a717bcdc55bf";
        public const string erpCompanyCode = "DEMOERP";
        public static ILogisticsCompanyInfo CompanyInfo;

        //发送数据请求
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            string JsonData = JsonDatas(data.ChannelCode, data.OrderInfo, data.ConfigInfo);//订单请求数据
            try
            {
                // The submit URI is looked up again from the auth info rather than read from the
                // static CompanyInfo; "singlePushOrder" is the command.
                string result = RequestClient(AuthInfo, CompanyInfoHelper.GetCompanyInfo(AuthInfo.LogisticsCompany).Service.SubmitUri, "singlePushOrder", JsonData);
                CompanyInfoHelper.LogAsyncObjData(data, JsonData, result);//日志
                var resultJobj = JObject.Parse(result);
                // result_code is compared as the string "0"; a missing code throws inside the try
                // and becomes a failed result.
                if (resultJobj["result_code"].Value<string>().Equals("0"))
                {
                    // body is a JSON document held as a string, so it needs its own parse.
                    var bodydata = JObject.Parse(resultJobj["body"].Value<string>());
                    var trackingNo = bodydata["waybillNo"].Value<string>();
                    var refreshNo = bodydata["transNo"].Value<string>();
                    // The order print path is stored as PrintNo; GetPrintResult returns it
                    // unchanged as the label URL.
                    var printNo = bodydata["orderPrintPath"].Value<string>();

                    ResponseSubResult responseSubResult = new ResponseSubResult(data.CompanyCode, data.ChannelCode);
                    responseSubResult.IsSuccess = true;
                    responseSubResult.TrackingNo = trackingNo;
                    responseSubResult.RefreshNo = refreshNo;
                    responseSubResult.PrintNo = printNo;
                    return responseSubResult;
                }
                else
                {
                    ResponseSubResult responseSubResult = new ResponseSubResult(data.CompanyCode,
                        data.ChannelCode);
                    responseSubResult.IsSuccess = false;
                    // The interpolation puts an empty code before the colon, so the message reads
                    // ":" followed by the server message.
                    responseSubResult.ErrorMessages = $"{""}:{resultJobj["message"].Value<string>()}";
                    return responseSubResult;
                }
            }
            catch (Exception ex)
            {
                ResponseSubResult responseSubResult = new ResponseSubResult(data.CompanyCode,
                    data.ChannelCode);
                responseSubResult.IsSuccess = false;
                responseSubResult.ErrorMessages = ex.Message;
                return responseSubResult;
            }
        }

        //组装json数据
        private static string JsonDatas(string channelCode, OrderInfo order, List<ConfigInfo> configs)
        {
            double totalWeight = 0;
            int totalGoodsQty = 0;
            ArrayList list = new ArrayList();//订单详情
            foreach (var orderDetai in order.OrderDetails)
            {
                // Same weight rule as the other providers: DeclareWeight 500 with Quantity 2 adds
                // 1.0 to the total.
                totalWeight += (double)orderDetai.DeclareWeight / 1000 * orderDetai.Quantity;
                totalGoodsQty += orderDetai.Quantity;
                var declareItems = new
                {
                    ename = orderDetai.TradeNameEn,
                    cname = orderDetai.TradeNameCn,
                    quantity = orderDetai.Quantity,
                    declarePrice = orderDetai.DeclareValue,
                    currencyCode = "USD",
                    hsCode = orderDetai.HsCode,
                    skuCode = orderDetai.SkuCode,
                    countryOrigin = CompanyInfoConfig.TryGetValue(configs, "countryOrigin")
                };
                list.Add(declareItems);
            }

            var p = JsonConvert.SerializeObject(new//申报信息
            {
                declareItems = list,
                slipCode = CompanyInfoConfig.TryGetValue(configs, "declareType"),
                transCode = order.CountryCode,
                goodsType = CompanyInfoConfig.TryGetValue(configs, "goodsType"),
                packageCode = CompanyInfoConfig.TryGetValue(configs, "packageType"),
                payCode = CompanyInfoConfig.TryGetValue(configs, "payType"),//1.寄付，2.到付
                packageQty = 1,
                consigneeAddress = order.Address,
                consigneeCity = order.City,
                consigneeCompany = order.CompanyName,
                consigneeCountryCode = order.CountryCode,
                consigneeEmail = order.Email,
                consigneeName = order.Contact,
                consigneePostcode = order.PostCode,
                consigneeProvince = order.Province,
                consigneeTelephone = order.PhoneOrTel,
                customerOrderNo = order.PackageNumber,
                orderRemark = order.OrderRemark,
                consignorAddress = order.SenderAddress.StreetAddress,
                consignorCity = order.SenderAddress.City,
                consignorCompany = order.SenderAddress.CompanyName,
                consignorCountryCode = order.SenderAddress.CountryCode,
                consignorEmail = order.SenderAddress.Email,
                consignorName = order.SenderAddress.Name,
                consignorPostcode = order.SenderAddress.PostCode,
                consignorProvince = order.SenderAddress.Province,
                consignorTelephone = order.SenderAddress.Tel,
                ewbNo = order.TrackingNo,
                carrierCode = channelCode,
                taxNumber = order.TaxId,
                remark = order.TrackingNo,
                weight = totalWeight,
            });
            return p;
        }

        //刷新订单状态
        public static IResponseRefreshResult GetRefreshData(IRequestRefreshData data)
        {
            return null;
        }

        //获取物流渠道
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsAuthInfo AuthInfo)
        {
            // The channel query sends the account's appId as "facility" inside the body, in
            // addition to its use in the signature.
            var p = JsonConvert.SerializeObject(new { facility = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appId") });
            string result = RequestClient(AuthInfo, CompanyInfoHelper.GetCompanyInfo(AuthInfo.LogisticsCompany).Service.QueryChannelUri, "transType", p);
            var list = new List<JsonChannel>();
            var resultJobj = JObject.Parse(result);
            if (resultJobj.Value<string>("result_code").Equals("0"))
            {
                // On success, body is a JSON array string whose fieldCode and fieldName become
                // channel Code and Title.
                foreach (var item in JArray.Parse(resultJobj["body"].Value<string>()))
                {
                    JsonChannel transread = new JsonChannel()
                    {
                        Code = item.Value<string>("fieldCode"),
                        Title = item.Value<string>("fieldName")
                    };
                    list.Add(transread);
                }
                return list;
            }
            else
            {
                // On failure, body is parsed as an object, and "solution:message" is thrown; a
                // body that is not an object makes this parse throw instead.
                var bodydata = JObject.Parse(resultJobj["body"].Value<string>());
                throw new Exception(bodydata["solution"].Value<string>() + ":" + bodydata["message"].Value<string>());
            }
        }

        //获取面单
        public static IResponsePrintResult GetPrintResult(IRequestPrintData data)
        {
            // Only the first print number of the first entry is used; an empty first PrintNos
            // throws rather than returning a failure result.
            var trackingNo = data.PrintDatas[0].PrintNos[0];
            if (string.IsNullOrWhiteSpace(trackingNo))
            {
                ResponsePrintResult responsePrintResult = new ResponsePrintResult();
                responsePrintResult.IsSuccess = false;
                responsePrintResult.ErrorMessages = "平台无返回面单";
                return responsePrintResult;
            }

            ResponsePrintResult result = new ResponsePrintResult();
            result.IsSuccess = true;
            result.Url = trackingNo;
            return result;

        }

        //请求访问
        public static string RequestClient(ILogisticsAuthInfo AuthInfo, string InterfaceName, string directive, string body)
        {
            using (var client = new NewWebClient(10000))
            {
                string appId = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appId");
                string appSecret = CompanyInfoConfig.TryGetValue(AuthInfo.AuthInfo, "appSecret");

                client.Headers["Content-Type"] = "application/x-www-form-urlencoded";

                string bodyStr = body;

                // The sign covers the raw body, before any URL encoding, joined directly with the
                // command, encrypt type, version and secret.
                string sign = Md5Convert(appId + body + directive + encrypttype + version + appSecret);//身份签名

                Regex reg = new Regex(@"[% # + -]");
                // The body is URL-encoded only when it holds %, space, #, + or -; otherwise the
                // JSON goes into the form unchanged.
                if (reg.IsMatch(body))
                {
                    bodyStr = HttpUtility.UrlEncode(body, Encoding.UTF8);
                }

                // The form fields are joined by hand; device_id is sent empty and body is the last
                // field.
                var data =
                    string.Format(
                        "appid={0}&device_id=&command={1}&version={2}&sign={3}&encrypt_type={4}&body={5}",
                        appId, directive, version, sign, encrypttype, bodyStr);
                // UploadData without a method argument sends a POST of the form string as UTF-8.
                var result = client.UploadData(InterfaceName, Encoding.UTF8.GetBytes(data));
                return Encoding.UTF8.GetString(result);
            }
        }

        //加密
        public static string Md5Convert(string ConvertString)
        {
            string cl = ConvertString;
            string pwd = "";
            MD5 md5 = MD5.Create(); //实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(Encoding.UTF8.GetBytes(cl));
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
                pwd = pwd + s[i].ToString("x2");
            }
            // The 32-character lowercase hex digest is cut to the 16 characters at indexes 8 to
            // 23, and that shorter value is the sign.
            return pwd.Substring(8, 16);
        }
    }
}
