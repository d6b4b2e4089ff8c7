/*
 * Talks to a SOAP web service whose header carries the account's userName and token, taken from
 * the auth info. CreatePostData serializes order data to JSON and places it in an arg0 CDATA
 * element; the envelope is posted with WebClient to the company's ApiUri, and the JSON array
 * inside the reply's return element is checked for entries whose statue is error.
 * CreateAddOrdersData yields the order array and CreateAddOrdersItems adds goods to an order id.
 * CreateforeOrders and CreatemadeTrackingNumber each act on one order id, and the latter returns
 * its tracking number. GetErrorMsgByCode turns numeric error codes into readable messages, and
 * ThreadProxyCallbackResult carries either a result or an exception.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.Szyys
{
    public static partial class SzyysHelper
    {
        internal static string CreateAddOrdersData (IRequestSubData data,ILogisticsAuthInfo _logisticsAuthInfo, ILogisticsCompanyInfo info) 
        {
            // Anonymous property names become the JSON keys. payType and packageType default to
            // "1" when not configured, and unused fields go out as empty strings. Sender name,
            // company and address fall back to "" when SenderAddress is null, while senderZipCode
            // and senderTelephone become null instead.
            var serData = new { channelNo = data.ChannelCode,originOrders = data.OrderInfo.OnlineOrderNo, payType = CompanyInfoConfig.GetConfig (data,"PaymentTypeId","1"),packageType=CompanyInfoConfig.GetConfig (data,"PackageType","1"),remarks=data.OrderInfo.OrderRemark ,sendType="", forecastTime="", transferNo="", recipientsName= data.OrderInfo.Contact, recipientsAddr1= data.OrderInfo.Address1,recipientsAddr2= data.OrderInfo.Address2, recipientsAddr3="", recipientsCity= data.OrderInfo.City, recipientsProvince= data.OrderInfo.Province, recipientsCountryCode= data.OrderInfo.CountryCode, recipientsTelephone= data.OrderInfo.PhoneAndTel, recipientsZipCode= data.OrderInfo.PostCode,recipientsEmail= data.OrderInfo.Email, recipientsCompanyName= data.OrderInfo.SenderAddress?.CompanyName ?? "", recipientsSenderName= data.OrderInfo.SenderAddress?.Name ?? "", recipientsSenderAddr= data.OrderInfo.SenderAddress?.FullAddress ?? "", senderZipCode= data.OrderInfo.SenderAddress?.PostCode, senderTelephone= data.OrderInfo.SenderAddress?.PhoneAndTel };

            // The single order is wrapped in brackets, so the service receives a one-element JSON
            // array.
            return "["+JsonConvert.SerializeObject(serData)+"]";
        }

        /// <summary>
        /// Writes an envelope whose Header holds userName and token and whose Body holds one
        /// element named by method in the yys namespace; for method "foreOrders" the body is a
        /// yys:foreOrders element. Blank parameters leave that element empty, with no arg0.
        /// </summary>
        internal static string CreatePostData(ILogisticsAuthInfo _logisticsAuthInfo, string parameters, string method)
        {
            using (StringWriter sw = new StringWriter())
            {
                XmlWriter xw = XmlWriter.Create(sw);
                xw.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                xw.WriteStartElement("soapenv", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                xw.WriteAttributeString("xmlns", "yys", null, "yysOrdersWebService");
                xw.WriteStartElement("soapenv", "Header", null);
                xw.WriteElementString("userName", CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username"));
                xw.WriteElementString("token", CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken"));
                xw.WriteEndElement();
                xw.WriteStartElement("soapenv", "Body", null);
                xw.WriteStartElement("yys", method, null);
                if (!string.IsNullOrWhiteSpace(parameters))
                {
                    xw.WriteStartElement("arg0");
                    // CDATA lets the JSON's quotes and brackets pass through unescaped.
                    xw.WriteCData(parameters);
                    xw.WriteEndElement();
                }
                // Closes the method element, then Body, then Envelope; Header was already closed
                // above.
                xw.WriteEndElement();
                xw.WriteEndElement();
                xw.WriteEndElement();
                // Flushing before reading the StringWriter puts all buffered output into the
                // returned string.
                xw.Flush();
                xw.Close();
                return sw.ToString();
            }
        }

        /// <summary>
        /// Posts the order id as a one-element array to foreOrders. Returns true only when a return
        /// element is found and the first array entry's statue is not error. Otherwise message
        /// holds the error text or, when no return element matches, the whole raw response.
        /// </summary>
        internal static bool CreateforeOrders (IRequestSubData requestSubLogisticsData,ILogisticsAuthInfo _logisticsAuthInfo,ILogisticsCompanyInfo _companyInfo,string ordersid,out string message) 
        {
            var postData = CreatePostData(_logisticsAuthInfo, "["+ordersid+"]", "foreOrders");

            using (WebClient webClient = new WebClient())
            {
                string res = Encoding.UTF8.GetString(webClient.UploadData(_companyInfo.Service.ApiUri, "POST", Encoding.UTF8.GetBytes(postData)));
                // Captures the text between the return tags; the capture cannot contain '>', so a
                // payload holding one does not match here.
                Regex reg=new Regex("<return>([^>]+)</return>");
                if (reg.IsMatch(res))
                {
                    res=reg.Match(res).Groups[1].ToString();
                    JArray jarr=JArray.Parse(res);
                    // Only the first entry is examined, matching the single order id that was
                    // sent.
                    var data=jarr[0];
                    if (data["statue"].Value<string>()=="error")
                    {  
                        message=GetError(data);
                    }  
                    else 
                    {
                        message="";
                        return true;
                    }
                }
                else 
                {
                    message=res;
                }
                return false;
            }
        }


        /// <summary>
        /// Same round trip as CreateforeOrders, but against madeTrackingNumber. An empty return
        /// string means success, with trackNum read from the trackIngNumber key. Any other return
        /// value is the error text or raw response, and trackNum is then empty.
        /// </summary>
        internal static string CreatemadeTrackingNumber(IRequestSubData requestSubLogisticsData,ILogisticsAuthInfo _logisticsAuthInfo,ILogisticsCompanyInfo _companyInfo,string ordersid,out string trackNum) 
        {
            var postData = CreatePostData(_logisticsAuthInfo, "["+ordersid+"]", "madeTrackingNumber");

            using (WebClient webClient = new WebClient())
            {
                string res = Encoding.UTF8.GetString(webClient.UploadData(_companyInfo.Service.ApiUri, "POST", Encoding.UTF8.GetBytes(postData)));
                Regex reg=new Regex("<return>([^>]+)</return>");
                if (reg.IsMatch(res))
                {
                    res=reg.Match(res).Groups[1].ToString();
                    JArray jarr=JArray.Parse(res);
                    var data=jarr[0];
                    if (data["statue"].Value<string>()=="error")
                    {
                        trackNum="";
                        return GetError(data);
                    }
                    else 
                    {
                        trackNum=data["trackIngNumber"].Value<string>();
                        return "";
                    }
                }
                else 
                {
                    trackNum="";
                    return res;
                }
            }
        }

        /// <summary>
        /// 生成订单打印数据包
        /// </summary>
        /// <param name="requestPrintData">RequestPrintData</param>
        /// <param name="_logisticsAuthInfo">认证信息</param>
        internal static string CreatePostPrintData(IRequestPrintData requestPrintData,ILogisticsAuthInfo _logisticsAuthInfo, ILogisticsCompanyInfo _companyInfo, string method)
        { 
            // Unlike CreatePostData, which writes only arg0, this envelope carries arg0 and arg1
            // and is built as a string. Credentials and arguments are escaped with
            // SecurityElement.Escape, while method is inserted as is into both the opening and
            // closing tag. Only the first PrintDatas entry is used: PrintNos A1 and B2 give arg0
            // [A1,B2] with no quotes. arg1 is the PrintType setting, empty by default.
            var postData = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:yys=\"yysOrdersWebService\"><soapenv:Header><userName>{0}</userName><token>{1}</token></soapenv:Header><soapenv:Body><yys:{2}><arg0>{3}</arg0><arg1>{4}</arg1></yys:{5}></soapenv:Body></soapenv:Envelope>",
                SecurityElement.Escape(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "username")),
                SecurityElement.Escape(CompanyInfoConfig.TryGetValue(_logisticsAuthInfo.AuthInfo, "AccountToken")),
                method,
                SecurityElement.Escape("["+string.Join(",", requestPrintData.PrintDatas.FirstOrDefault().PrintNos)+"]"),
                SecurityElement.Escape(CompanyInfoConfig.GetConfig(requestPrintData, "PrintType","")),
                method);

            return postData;
        }

        /// <summary>
        /// Sends each order detail as one goods entry tagged with ordersid, then reports errors
        /// from the service. countryCode is the fixed "CHINA" and goodsTypename repeats the Chinese
        /// trade name. Weight is DeclareWeight divided by 1000, so a decimal 2500 goes out as 2.5.
        /// </summary>
        internal static string CreateAddOrdersItems(IRequestSubData requestSubLogisticsData,ILogisticsAuthInfo _logisticsAuthInfo,ILogisticsCompanyInfo _companyInfo,string ordersid)
        {
            var packagesItems = new { goods = new ArrayList() };
            foreach (var pkg in requestSubLogisticsData.OrderInfo.OrderDetails)
            {
                var guds = new {             
                    ordersId= ordersid,
                    tradeNameEn = pkg.TradeNameEn,
                    chinaName = pkg.TradeNameCn,
                    declaredValue = pkg.DeclareValue,
                    count = pkg.Quantity,
                    weight = pkg.DeclareWeight / 1000,
                    goodsNo = pkg.SkuCode,
                    goodsTypename = pkg.TradeNameCn,
                    countryCode = "CHINA",
                    goodsHscode=pkg.HsCode};
                packagesItems.goods.Add(guds);
            }
            // Only the goods list is serialized, so arg0 is a bare JSON array rather than an
            // object with a goods key.
            var parameters = JsonConvert.SerializeObject(packagesItems.goods);
            var postData = CreatePostData(_logisticsAuthInfo, parameters, "addOrdersSoldItems");

            using (WebClient webClient = new WebClient())
            {
                string res = Encoding.UTF8.GetString(webClient.UploadData(_companyInfo.Service.ApiUri, "POST", Encoding.UTF8.GetBytes(postData)));
                Regex reg=new Regex("<return>([^>]+)</return>");
                if (reg.IsMatch(res))
                {
                    res=reg.Match(res).Groups[1].ToString();
                    JArray jarr=JArray.Parse(res);
                    StringBuilder sb=new StringBuilder();
                    // Every entry is checked, and error texts are appended with no separator. An
                    // empty result means all items were accepted, while a missing return element
                    // returns the raw response.
                    foreach(JObject item in jarr)
                    {
                        if (item["statue"].Value<string>()=="error")
                        {
                            sb.Append(GetError(item));
                        }
                    }
                    if (sb.Length<=0)
                    {
                        return "";
                    }
                    else 
                    {
                        return sb.ToString();
                    }
                }
                else 
                {
                    return res;
                }
            }
        }

        /// <summary>
        /// A non-blank msg is used as given; otherwise the code is looked up. For example,
        /// ("10006", null) yields "(10006)国家不存在", and an unlisted code yields "(code)未知错误".
        /// </summary>
        public static string GetErrorMsgByCode (string code,string msg=null)
        {
            if (!string.IsNullOrWhiteSpace(msg))
            {
               return "("+code+ ")" + msg;
            }
            var errorText=GetErrorMsgByCodeText(code);
            return "("+code+")"+errorText;
        }

        private static string GetErrorMsgByCodeText(string code)
        {
            // The switches are tried in order and the first matching case returns. Most blocks
            // group one code range, though 10066, 10062 and 120014 sit outside their block's
            // range. A code found in none of them falls through to the unknown-error text.
            switch (code)
            {
                case "10066":return "物品中文名必填，并且至少包含一个汉字";
                case "10062":return "该渠道物品海关编号6位数字必填";
                case "10":return "用户名或密码错误";
                case "11":return "数据异常,请检查格式";
                case "12":return "空数据,已自动忽略";
                case "13":return "系统错误";
                case "14":return "接口废弃,请联系技术人员";
                case "100":return "客户渠道不存在";
            }

            switch (code)
            {
                case "10000":return "数据异常,请检查格式";
                case "10001":return "订单的渠道不存在,请检查";
                case "10002":return "订单的渠道禁用,请检查";
                case "10003":return "订单的原单号为空，转单号不为空，请检查";
                case "10004":return "原单号不可填写或不可用";
                case "10005":return "转单号不可填写或不可用";
                case "10006":return "国家不存在";
                case "10007":return "渠道下该国家不通邮";
                case "10008":return "订单收件人不存在或不符合要求,请检查";
                case "10009":return "订单收件人地址不存在或不符合要求,请检查";
                case "10010":return "订单收件人邮编不存在或不符合要求,请检查";
                case "10011":return "订单收件人城市不存在,请检查";
                case "10012":return "订单收件人州省长度大于50,请检查";
                case "10013":return "订单发件人不存在,请检查";
                case "10014":return "订单发件人电话不存在,请检查";
                case "10015":return "订单发件人公司不存在,请检查";
                case "10016":return "订单发件人地址不存在,请检查";
                case "10017":return "订单发件人邮编不存在,请检查";
                case "10018":return "订单发件人国家不存在,请检查";
                case "10019":return "物品名称(中文名称)为空或不符合要求";
                case "10020":return "物品数量为空或物品数量小于等于0";
                case "10021":return "物品价格为空或小于等于0或超出限制";
                case "10022":return "物品重量为空或小于等于0或超出限制";
                case "10023":return "所有物品价格单位不一致";
                case "10024":return "订单收件人公司为空或长度大于50";
                case "10025":return "订单收件人电话为空或长度大于30";
                case "10026":return "订单客户参考号为空或不可用";
                case "10027":return "订单物品为空";
                case "10028":return "海关编号不能包含中文";
                case "10029":return "物品价格单位不正确";
                case "10030":return "物品货号为空";
                case "10031":return "物品原产国为空或不可用";
                case "10056":return "暂停下单,恢复时间请等待通知";
                case "120014":return "收件人州省为空，请检查";
            }

            switch (code)
            {
                case "20000":return "数据异常,请检查格式";
                case "20001":return "物品所属订单不存在";
                case "20003":return "物品所属订单状态不正确";
            }
            
            switch (code)
            {
                case "30000":return "数据异常,请检查格式";
            }

            switch (code)
            {
                case "40000":return "数据异常,请检查格式";
                case "40001":return "订单物品信息为空";
                case "40002":return "订单状态不正确";
                case "40003":return "暂不支持自动生成单号";
                case "40004":return "未发现可分配单号";
                case "40005":return "单号保存异常";
                case "40006":return "请求国际单号异常";
                case "40007":return "未发现原单号的存在";
            }

            switch (code)
            {
                case "50000":return "数据异常,请检查格式";
                case "50001":return "订单所属商户错误";
                case "50002":return "跟踪单号必须存在";
                case "50003":return "订单状态必须为下单,物品信息必填";
            }

            switch (code)
            {
                case "60000":return "数据异常,请检查格式";
                case "60001":return "订单所属商户错误";
                case "60002":return "订单状态必须为预报";
            }

            switch (code)
            {
                case "120001":return "订单不存在或状态不正确";
                case "120002":return "修改订单批次里有订单重复";
                case "120003":return "订单已有跟踪号，不能修改";
            }

            switch (code)
            {
                case "180000":return "数据异常,请检查格式";
                case "180002":return "打印订单的单号未产生";
                case "180003":return "打印订单的渠道不一致";
                case "180004":return "打印类型错误";
            }

            return "未知错误";
            
        }
         /// <summary>
        /// 线程代理回调返回结果
        /// </summary>
        public class ThreadProxyCallbackResult
        {
            private object _result;
            public bool HasError
            {
                // HasError depends only on whether Error was set, so a result of null still counts
                // as success.
                get { return Error != null; }
            }

            /// <summary>
            /// 异常信息
            /// </summary>
            public Exception Error { get; private set; }

            /// <summary>
            /// 标签
            /// </summary>
            public object Tag { get; private set; }

            /// <summary>
            /// 结果
            /// </summary>
            public object Result
            {
                // Reading Result when an error is stored throws that exception, so callers check
                // HasError first.
                get
                {
                    if (HasError)
                    {
                        throw Error;
                    }
                    return _result;
                }
                private set { _result = value; }
            }

            /// <summary>
            /// With a literal null second argument, overload resolution picks this more specific
            /// Exception constructor, giving no error and a null Result. An exception passed
            /// through an object-typed variable goes to the result constructor instead.
            /// </summary>
            public ThreadProxyCallbackResult(object tag, Exception e)
            {
                Tag = tag;
                Error = e;
            }

            public ThreadProxyCallbackResult(object tag, object result)
            {
                Tag = tag;
                Result = result;
            }
        }
    }
}
