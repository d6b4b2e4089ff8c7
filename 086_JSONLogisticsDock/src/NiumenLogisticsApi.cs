/*
 * Connects logistics orders to a remote HTTP service that takes JSON commands, to upload orders,
 * list channels and label types, print labels, look up tracking numbers and check accounts. Each
 * request takes a server timestamp from ToTimestamp and signs itself with the Md5 property, which
 * reads the shared _timestamp field. So every builder must set _timestamp before it reads Md5.
 * Order payloads come from CreateSubmitData, in a normal or an _isEUB form, and are posted by
 * Submit. Label requests are built by GetPrintJsonStr and sent by PrintLabelByte or PrintLabel.
 * Server replies are parsed with Newtonsoft.Json, and a non-positive ReturnValue is turned into an
 * exception.
 */
using JSON.GTA.Logistics;
using JSON.GTA.LogisticsDock.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace JSON.LogisticsDock
{
    /// <summary>
    /// Service client built on LogisticsApi. It overrides the base hooks for building and
    /// submitting orders, fetching channels and label types, printing, querying and validation, and
    /// keeps one signing timestamp in a field that all its requests share.
    /// </summary>
    internal class NiumenLogisticsApi : LogisticsApi
    {
        /// <summary>
        /// Set once by the constructor. When true, CreateSubmitData builds the EPostUpload payload
        /// in place of the PreInputSet one.
        /// </summary>
        private bool _isEUB;

        /// <summary>
        /// The timestamp the next request is signed with. Each request builder assigns it from
        /// ToTimestamp or a passed value just before reading Md5, so the signature and the
        /// aTimeStamp field carry the same number.
        /// </summary>
        public long _timestamp;

        /// <summary>
        /// Signature over the account id, the current _timestamp and the secret key, joined with no
        /// separator. For example, id "12", timestamp 1000 and key "k" hash the string "121000k".
        /// It is recomputed on every read, so it follows whatever _timestamp holds at that moment.
        /// </summary>
        public string Md5
        {
            get
            {
                return Helper.GetMd5(string.Concat(Account.Id, _timestamp, Account.SecretKey));
            }
        }

        /// <summary>
        /// Base address that every request path below is appended to. As a get-only auto-property
        /// with no initializer, it is null unless a derived class overrides it.
        /// </summary>
        protected virtual string ServiceUrl { get; }

        /// <summary>
        /// Relative path for label print requests, used by PrintLabelByte and PrintLabel.
        /// </summary>
        public readonly string PrintUri = "/cgi-bin/GInfo.dll?DoApi";

        /// <summary>
        /// Relative path for the label type query. It ends in "r=", so GetLabelType appends a
        /// random number as that value.
        /// </summary>
        public readonly string GetPrintUri = "/cgi-bin/GInfo.dll?ajxEmsQueryPDFLabel&r=";

        /// <summary>
        /// Relative path shared by order submit, channel list, tracking number, query, account
        /// check and timestamp requests.
        /// </summary>
        public readonly string SumbitUri = "/cgi-bin/EmsData.dll?DoApp";

        public NiumenLogisticsApi(bool isEUB)
        {
            _isEUB = isEUB;
        }
        #region 上传订单

        /// <summary>
        /// 构造json字符串
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        protected override string CreateSubmitData(LogisticsOrderLDO order)
        {
            // The EUB form has its own payload and skips everything below, including the
            // PreInputSet fields.
            if (_isEUB)
                return CreateSubmitDataEUB(order);

            // Only NiumenLogisticsOrderLDO carries the service-specific fields, so any other order
            // type is rejected here.
            var niumenOrder = order as NiumenLogisticsOrderLDO;
            if (niumenOrder == null)
                throw new Exception("订单为空");

            // Fetched before the anonymous object is built, because its aMD5 value reads Md5,
            // which depends on this field.
            _timestamp = ToTimestamp();

            #region 构造json参数

            // Declared weight and value are summed over all products. For example, products
            // weighing 0.2 and 0.3 give fWeight 0.5.
            decimal FWeight;
            decimal fvalue;
            FWeight = 0;
            fvalue = 0;
            niumenOrder.ProductList.ToList().ForEach(delegate (OrderProductLDO t)
            {
                FWeight += t.DeclareWeight;
                fvalue += t.DeclareValue;
            });

            var paymentWay = string.Empty;

            // Maps the payment direction to the code the service expects. None, and any value not
            // listed, leaves an empty string.
            switch (niumenOrder.CPayDir)
            {
                case NiumenCPayDir.None:
                    paymentWay = string.Empty;
                    break;

                case NiumenCPayDir.PayArrive:
                    paymentWay = "EOT";
                    break;

                case NiumenCPayDir.PayMouth:
                    paymentWay = "EIO";
                    break;

                case NiumenCPayDir.PayNow:
                    paymentWay = "ENO";
                    break;
            }

            // Builds the PreInputSet command. The address joins Street1 and Street2 with a newline
            // and drops blank parts, so Street1 "A" with a blank Street2 gives "A". When the order
            // number is longer than 30 characters, its first 29 are kept, so a 35-character number
            // is sent as 29 characters; the full number also goes in cYRemark.
            var preInputSet = new
            {
                aCmd = "PreInputSet",
                iCID = Account.Id.ToString(),
                aTimeStamp = _timestamp,
                aMD5 = Md5,
                RecList = new
                {
                    iEmsType = 0,
                    cEmsKind = niumenOrder.NiumenItemType,
                    cLanguage = niumenOrder.NiumenLanguage,
                    oName = niumenOrder.LogisticsWay.Value,
                    cDCountry = niumenOrder.CountryCn,
                    cDRegion = "haod",
                    cDCountryEn = "China",
                    fWeight = FWeight,
                    fValue = 0,
                    cENo = "",
                    cRemark = "",//备注
                    cDDocType = "",
                    cPayType = niumenOrder.NiumenPayWay,
                    cDContact = niumenOrder.Contact,
                    cDCompany = niumenOrder.Company,
                    cDAddress = string.Join(Environment.NewLine, new[] { niumenOrder.Street1, niumenOrder.Street2 }.Where(str => !string.IsNullOrWhiteSpace(str))),
                    cDCity = niumenOrder.City,
                    cDPostCode = niumenOrder.Postcode,
                    cDProvince = niumenOrder.Province,
                    cDCountryEName = niumenOrder.CountryEn,
                    cDCountryId = niumenOrder.CountryEn,
                    cDTel = niumenOrder.Tel,
                    cDEmail = niumenOrder.Email,
                    cDMobil = niumenOrder.Mobile,
                    cNoteNo = order.Number.Length > 30 ? order.Number.Substring(0, 29) : order.Number,
                    cYNoteNo = order.TrackingNumber,
                    cYRemark = order.Number,
                    cDIDNumber = niumenOrder.CRIDCard,
                    cDIDNumber1 = niumenOrder.CSIDCard,
                    cPayDir = paymentWay,
                    cSName = niumenOrder.Sender?.Name,
                    GoodsList = new ArrayList(),
                }
            };

            // One goods entry per product, each tagged with the order number.
            foreach (var goods in niumenOrder.ProductList)
            {
                // The name is the Chinese trade name plus a space and Distribution, unless that
                // exceeds 63 characters. For example, a 60-character name with a 5-character
                // Distribution gives 66, so only the trade name is sent.
                var productInfo = new
                {
                    cName = (goods.TradeNameCn + " " + goods.Distribution).Length > 63 ? goods.TradeNameCn : (goods.TradeNameCn + " " + goods.Distribution),
                    iQty = goods.Quantity,
                    fValue = goods.DeclareValue,
                    cEName = goods.TradeNameEn,
                    fWeight = goods.DeclareWeight,
                    cHSCode = goods.HSCode,// 商品HS编码
                    cMaterial = goods.ProductName,//材质
                    cUnit = goods.Unit,
                    cUUID = goods.ProductUri,
                    cNoteNo = order.Number
                };

                // The anonymous type's properties are read-only, but GoodsList refers to an
                // ArrayList that can still be filled after construction.
                preInputSet.RecList.GoodsList.Add(productInfo);
            }

            #endregion 构造json参数

            // Newtonsoft serializes the anonymous type with its property names as written, and
            // those names are the field names the service reads.
            return JsonConvert.SerializeObject(preInputSet);
        }

        /// <summary>
        /// 构造json字符串(EUB)
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        private string CreateSubmitDataEUB(LogisticsOrderLDO order)
        {
            // Same type check and timestamp step as the non-EUB path, since this method is also
            // reached directly from CreateSubmitData.
            var niumenOrder = order as NiumenLogisticsOrderLDO;
            if (niumenOrder == null)
                throw new Exception("订单为空");

            _timestamp = ToTimestamp();

            // Product names are joined with no separator, and quantities and declared values are
            // summed. For example, "Cup" and "Plate" with quantities 2 and 3 give cCargo
            // "CupPlate" and iPackageQty 5.
            var cargo = string.Empty;
            var cargoEn = string.Empty;
            var packageQty = 0;
            decimal decValue = 0;
            foreach (var goods in order.ProductList)
            {
                cargo += goods.TradeNameCn;
                cargoEn += goods.TradeNameEn;
                packageQty += goods.Quantity;
                decValue += goods.DeclareValue;
            }

            // The EUB payload is flat, with no goods list. It uses the order's own DeclaleWeight,
            // not a sum over products, and sends only Street1 as the address.
            var preInputSetEUB = new
            {
                cCmd = "EPostUpload",
                iCID = Account.Id.ToString(),
                aTimeStamp = _timestamp,
                aMD5 = Md5,
                cNoteNo = niumenOrder.Number,
                cEmsKind = niumenOrder.NiumenItemType,
                cDCountry = niumenOrder.CountryCn,
                fWeight = niumenOrder.DeclaleWeight,
                cDContact = niumenOrder.Contact,
                cDAddress = niumenOrder.Street1,
                cDCity = niumenOrder.City,
                cDProvince = niumenOrder.Province,
                cDCountryId = niumenOrder.CountryEn,
                cDPostCode = niumenOrder.Postcode,
                cDMobil = niumenOrder.Mobile,
                cDTel = niumenOrder.Tel,
                cDEmail = niumenOrder.Email,
                cCargo = cargo,
                cCargoEn = cargoEn,
                iPackageQty = packageQty,
                cHandleType = "CN",
                fDecValue = decValue
            };

            return JsonConvert.SerializeObject(preInputSetEUB);
        }

        #endregion 上传订单

        /// <summary>
        /// 仅用于waybill，其它接口禁止调用；
        /// </summary>
        private string GetStreet(LogisticsOrderLDO order)
        {
            // Joins the non-blank street lines with a newline, the same way the PreInputSet
            // address is built.
            return string.Join(Environment.NewLine, new[] { order.Street1, order.Street2 }.Where(str => !string.IsNullOrWhiteSpace(str)));
        }

        #region 获取渠道

        /// <summary>
        /// 获取对应的转单渠道
        /// </summary>
        protected override IList<LogisticsChannelLDO> GetChannels()
        {
            // Posts the EmsKindList command and turns each entry in the reply's List array into a
            // channel made from its cName and oName.
            using (var wc = new WebClient())
            {
                // ToTimestamp makes its own request before the WebClient here is used, and the
                // value is stored in _timestamp by GetChannelJosnStr.
                var json = GetChannelJosnStr(ToTimestamp());
                var result = null as string;

                wc.Headers[HttpRequestHeader.ContentType] = "application/json";

                try
                {
                    // Any transport failure is replaced by a bare Exception without a message.
                    result = Encoding.UTF8.GetString(wc.UploadData(ServiceUrl + SumbitUri, Encoding.UTF8.GetBytes(json)));
                }
                catch
                {
                    throw new Exception();
                }

                if (result != null)
                {
                    // A ReturnValue above zero means success. Anything else is reported as a wrong
                    // user id or key.
                    JObject reply = JObject.Parse(result);
                    int returnValue = reply["ReturnValue"].Value<int>();

                    if (returnValue > 0)
                    {
                        // Each entry must carry both cName and oName.
                        var channels = reply["List"].Value<JArray>();
                        var list = new List<LogisticsChannelLDO>();
                        foreach (var channel in channels)
                        {
                            list.Add(new LogisticsChannelLDO(channel["cName"].Value<string>(), channel["oName"].Value<string>()));
                        }

                        return list.ToArray();
                    }
                    throw new Exception("用户Id或授权密钥不正确!");
                }
            }
            return null;
        }

        #endregion 获取渠道

        #region 获取标签

        /// <summary>
        /// Sets _timestamp from the given value before building the object, so the aMD5 it reads is
        /// signed with that same timestamp.
        /// </summary>
        private string GetChannelJosnStr(long timeStamp)
        {
            _timestamp = timeStamp;

            var getChannel = new
            {
                cCmd = "EmsKindList",
                iCID = Account.Id.ToString(),
                aTimeStamp = _timestamp,
                aMD5 = Md5
            };

            return JsonConvert.SerializeObject(getChannel);
        }

        /// <summary>
        /// 获取可用的标签
        /// </summary>
        /// <returns>IList[LabelTypeLDO]</returns>
        protected override IList<LabelTypeLDO> GetLabelType()
        {
            var rnd = new Random();
            var labelTypes = new List<LabelTypeLDO>();

            // Appends a random double after "r=", so every request URL is different, e.g.
            // "...&r=0.7312".
            var getPrintUrl = string.Format("{0}{1}", ServiceUrl + GetPrintUri, rnd.NextDouble());


            try
            {
                var request = WebRequest.Create(getPrintUrl);
                var response = request.GetResponse();
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    var str = reader.ReadToEnd();
                    var reply = JObject.Parse(str);
                    var returnValue = reply.Value<int>("ReturnValue");

                    // Only a ReturnValue of exactly 1 fills the list. Any other value returns an
                    // empty list, not an error.
                    if (returnValue == 1)
                    {
                        var list = reply["RecList"].Value<JArray>();
                        foreach (var t in list.Cast<JObject>())
                        {
                            labelTypes.Add(new LabelTypeLDO(t.Value<string>("cName"), t.Value<string>("iID")));
                        }
                    }

                    return labelTypes;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion 获取标签

        #region 打印标签

        /// <summary>
        /// 获取标签的Byte[]资源
        /// </summary>
        protected override byte[] PrintLabelByte(PrintParameterLDO printParameter, List<string> args, LogisticsCompanyLDO company)
        {
            // Built before the try block, so errors while building the payload are not rewrapped
            // below.
            var postSource = GetPrintJsonStr(printParameter, args, company);

            try
            {
                var result = new byte[0];

                using (var webClient = new NewWebClient(6000))
                {
                    result = null;
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
                    // The one-click print for this company uses a GET to a different path. The
                    // built string is a query string here, not JSON, and the reply's msg comes
                    // back as UTF-8 bytes when ReturnValue is "1".
                    if (company == LogisticsCompanyLDO.COSEX && printParameter.Label == "一键打印")
                    {
                        try
                        {
                            // A failure in this call, including the one thrown when ReturnValue is
                            // not "1", gets args[0] and a failure note appended to its message.
                            var objfile3 = JObject.Parse(webClient.DownloadString(string.Format("{0}", ServiceUrl + "/cosex/index.php/in/printsingle?" + postSource)));
                            if (objfile3.Value<string>("ReturnValue") == "1")
                            {
                                return Encoding.UTF8.GetBytes(objfile3.Value<string>("msg"));
                            }
                            else
                            {
                                throw new Exception(objfile3.Value<string>("msg"));
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(ex.Message + (args[0].ToString() + "打印失败"));
                        }
                    }
                    // Every other case posts the JSON payload to the print path. The reply is
                    // either the PDF itself or a JSON status.
                    result = webClient.UploadData(string.Format("{0}", ServiceUrl + PrintUri), "POST", Encoding.UTF8.GetBytes(postSource));
                    var header = webClient.ResponseHeaders;

                    // Only the first Content-Type value is checked, against two exact spellings.
                    // Any other type is parsed as JSON.
                    if (header.GetValues("Content-Type")[0] == "application/pdf" || header.GetValues("Content-Type")[0] == "application/pdf;charset=UTF-8")
                    {
                        return result;
                    }

                    // With a JSON reply, success needs ReturnValue above zero and a cMess that
                    // contains "http", so a link is expected. That text is returned as UTF-8
                    // bytes.
                    var reply = JObject.Parse(Encoding.UTF8.GetString(result));
                    var returnValue = reply.Value<int>("ReturnValue");
                    var message = reply.Value<string>("cMess");

                    if (returnValue > 0 && message.Contains("http"))
                    {
                        return Encoding.UTF8.GetBytes(message);
                    }
                    // The error text is the code and the message, e.g. "-731:" followed by cMess.
                    throw new Exception(returnValue + ":" + message);
                }
            }
            catch (Exception e)
            {
                // Every failure inside the try block, including those thrown above, reaches the
                // caller as a new Exception carrying only the message text.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 获取打印文档,返回打印文档的URL
        /// </summary>
        protected override string PrintLabel(PrintParameterLDO printParameter, List<string> args)
        {
            // Uses the default company value, so the payload is the general sGetLabel form at the
            // end of GetPrintJsonStr.
            var postSource = GetPrintJsonStr(printParameter, args);

            try
            {
                var result = new byte[0];

                using (var webClient = new WebClient())
                {
                    result = null;
                    webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
                    result = webClient.UploadData(string.Format("{0}", ServiceUrl + PrintUri), "POST",
                        Encoding.UTF8.GetBytes(postSource));

                    var header = webClient.ResponseHeaders;

                    // The same two exact Content-Type strings as in PrintLabelByte mark a PDF
                    // reply.
                    if (header.GetValues("Content-Type")[0] == "application/pdf" || header.GetValues("Content-Type")[0] == "application/pdf;charset=UTF-8")
                    {
                        // A PDF body is kept as a file in the temp folder, whose path is returned in
                        // place of a link.
                        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
                        File.WriteAllBytes(file, result);
                        return file;
                    }

                    // Otherwise the JSON reply must report success with a cMess containing "http",
                    // and that text is returned as the document link.
                    var reply = JObject.Parse(Encoding.UTF8.GetString(result));
                    var returnValue = reply.Value<int>("ReturnValue");
                    var message = reply.Value<string>("cMess");

                    if (returnValue > 0 && message.Contains("http"))
                    {
                        return message;
                    }
                    throw new Exception(returnValue + ":" + message);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 获取json格式参数
        /// </summary>
        /// <param name="printParameter"></param>
        /// <param name="args"></param>
        /// <param name="company">物流公司,默认是eub的无配置参数接口,直接为了兼容之前的代码</param>
        /// <returns></returns>
        private string GetPrintJsonStr(PrintParameterLDO printParameter, List<string> args, LogisticsCompanyLDO company = LogisticsCompanyLDO.None)
        {
            // One timestamp is taken for whichever payload is built below.
            _timestamp = ToTimestamp();

            #region 日韩专线特殊处理
            // This company always uses the sEPostPdfb command with the fixed aPrintFormat "9999"
            // and ignores the label. Its id field is spelled icId.
            if (company == LogisticsCompanyLDO.SHCMGJSY)
            {
                var printPdfb = new
                {
                    cCmd = "sEPostPdfb",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintFormat = "9999",
                    aqNo = new ArrayList()
                };
                args.ForEach(arg => printPdfb.aqNo.Add(arg));
                return JsonConvert.SerializeObject(printPdfb);
            }
            #endregion
            #region 国际标快特殊处理
            // This company also uses sEPostPdfb, but sends the chosen label as aPrintFormat and
            // spells the id field iCID.
            if (company == LogisticsCompanyLDO.IMLPacket)
            {
                var printPdfb = new
                {
                    cCmd = "sEPostPdfb",
                    iCID = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintType = "1",
                    aPrintFormat = printParameter.Label,
                    aqNo = new ArrayList()
                };
                args.ForEach(arg => printPdfb.aqNo.Add(arg));
                return JsonConvert.SerializeObject(printPdfb);
            }
            #endregion
            #region Cosex特殊处理
            // The one-click label returns a form-style query string in place of JSON, with the
            // account id, the secret key and a comma-joined list of numbers. Each arg is split on
            // commas and its first field kept, so "A,B,C" contributes "A".
            if (company == LogisticsCompanyLDO.COSEX && printParameter.Label == "一键打印")
            { 
                var argss = new List<string>();
                args.ForEach(x => { var lv = x.Split(','); if (lv.Length > 0) { argss.Add(lv[0]); } });
                return string.Format("icID={0}&pass={1}&cNum={2}", Account.Id, Account.SecretKey, string.Join(",", argss));
            }
            // For other labels of this company, each arg is reduced to its last comma-separated
            // field, so "A,B,C" becomes "C", before the usual sGetLabel payload is built.
            if (company == LogisticsCompanyLDO.COSEX)
            {
                var lastFields = new List<string>();
                foreach (string arg in args)
                {
                    var fields = arg.Split(',');
                    if (fields.Length > 0)
                    {
                        lastFields.Add(fields[fields.Length - 1]);
                    }
                }
                args = lastFields;
                var printParams = new
                {
                    cCmd = "sGetLabel",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintType = "1",
                    aPrintVersion = "1",
                    aPrintFormat = printParameter.Label,
                    aNo = new ArrayList()
                };
                args.ForEach(arg => printParams.aNo.Add(arg));
                return JsonConvert.SerializeObject(printParams);
            }
            #endregion
            #region 纽伦宁波旭日通达特殊处理
            // Same as the general payload except that aPrintVersion is "0".
            if (company == LogisticsCompanyLDO.SyveDor)
            {
                var printParams = new
                {
                    cCmd = "sGetLabel",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintType = "1",
                    aPrintVersion = "0",
                    aPrintFormat = printParameter.Label,
                    aNo = new ArrayList()
                };
                args.ForEach(arg => printParams.aNo.Add(arg));
                return JsonConvert.SerializeObject(printParams);
            }

            // Identical in content to the general sGetLabel payload below.
            if (company == LogisticsCompanyLDO.LLGJWL)
            {
                var printParams = new
                {
                    cCmd = "sGetLabel",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintType = "1",
                    aPrintVersion = "1",
                    aPrintFormat = printParameter.Label,
                    aNo = new ArrayList()
                };
                args.ForEach(arg => printParams.aNo.Add(arg));
                return JsonConvert.SerializeObject(printParams);
            }



            #region ADA特殊处理
            // Only the label "EUB_44_PDF_BATCH" of this company goes to sEPostPdfb with format
            // "9999". Its other labels fall through to the general payload.
            if (company == LogisticsCompanyLDO.ADA && printParameter.Label == "EUB_44_PDF_BATCH")
            {
                var printPdfb = new
                {
                    cCmd = "sEPostPdfb",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintFormat = "9999",
                    aqNo = new ArrayList()
                };
                args.ForEach(arg => printPdfb.aqNo.Add(arg));
                return JsonConvert.SerializeObject(printPdfb);
            }
            #endregion
            #endregion


            // The general payload asks for one label per number in args, in the chosen label
            // format.
            var printParam = new
                {
                    cCmd = "sGetLabel",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    aPrintType = "1",
                    aPrintVersion = "1",
                    aPrintFormat = printParameter.Label,
                    aNo = new ArrayList()
                };
            args.ForEach(arg => printParam.aNo.Add(arg));
            return JsonConvert.SerializeObject(printParam);
        }

        #endregion 打印标签

        #region 是否已发件确认

        /// <summary>
        /// 是否已发件确认
        /// </summary>
        /// <param name="number">内部单号</param>
        protected override SubmitResultLDO QueryLogisticsInfo(string number)
        {
            // Asks the service for the tracking number of an internal order number through the
            // QueryTrackNo command.
            using (var webClient = new WebClient())
            {
                _timestamp = ToTimestamp();
                var queryData = new
                {
                    cCmd = "QueryTrackNo",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    aMD5 = Md5,
                    cNo = number //客户的单号
                };

                // No Content-Type header is set on this request, unlike in Submit.
                var reply =
                JObject.Parse(Encoding.UTF8.GetString(webClient.UploadData(ServiceUrl + SumbitUri,
                    Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(queryData)))));
                var returnValue = reply["ReturnValue"].Value<int>();

                // A positive ReturnValue still fails when cNo is blank. A non-positive one is
                // mapped through the string overload of GetErrorMessage.
                if (returnValue > 0)
                {
                    var cNo = reply.Value<string>("cNo");
                    if (string.IsNullOrWhiteSpace(cNo))
                    {
                        throw new Exception("获取失败,没有返回转单号");
                    }
                    return new SubmitResultLDO(cNo);
                }

                throw new Exception(GetErrorMessage(returnValue.ToString()));
            }
        }

        #endregion 是否已发件确认

        #region 上传订单

        /// <summary>
        /// 上传订单
        /// </summary>
        protected override SubmitResultLDO Submit(string submitData)
        {
            // Posts the JSON built by CreateSubmitData, so the timestamp and signature inside it
            // were fixed when it was built.
            using (var webClient = new WebClient())
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "application/json";

                var reply =
                    JObject.Parse(Encoding.UTF8.GetString(webClient.UploadData(ServiceUrl + SumbitUri,
                        Encoding.UTF8.GetBytes(submitData))));
                var returnValue = reply["ReturnValue"].Value<int>();

                // With a positive ReturnValue, OK decides the result. When OK is 1, the first
                // ErrList entry's cNo is the returned number, or an empty string when ErrList is
                // missing or empty.
                if (returnValue > 0)
                {
                    var ok = reply["OK"].Value<int>();
                    var errList = reply.Value<JArray>("ErrList");
                    if (ok == 1)
                    {
                        var number = string.Empty;
                        if (errList != null && errList.Count > 0)
                        {
                            number = errList[0].Value<string>("cNo");
                        }
                        return new SubmitResultLDO(number);
                    }

                    // When OK is not 1, the first ErrList entry's cMess becomes the error message.
                    throw new Exception(errList[0].Value<string>("cMess"));
                }
                // A non-positive ReturnValue gives the mapped code text followed by the reply's
                // cMess.
                throw new Exception(GetErrorMessage(returnValue.ToString()) + reply["cMess"].Value<string>());
            }
        }

        /// <summary>
        /// 获取API错误信息
        /// </summary>
        /// <param name="alarm">返回码</param>
        /// <returns></returns>
        protected string GetErrorMessage(string alarm)
        {
            // Maps a return code given as a string to its message. Codes not listed, such as
            // "-9999", give the generic unknown error text.
            switch (alarm)
            {
                case "0":
                    return "没有结果或零处理";

                case "1":
                    return "大于零，结果数或处理记录数，为成功的标识";

                case "-1":
                    return "唯一性字段值重复，操作失败";

                case "-2":
                    return "记录不存在，操作失败";

                case "-3":
                    return "未提供必须的请求参数，操作失败";

                case "-4":
                    return "请求不支持，版本错误或请求未实现";

                case "-7":
                    return "安全效验失败，不是配置的IP或数字签名错误";

                case "-8":
                    return "未获授权";

                case "-9":
                    return "EMSDate.dll程序错误，通常为数据库查询失败";

                case "-14":
                    return "未提供快递类别(cEmsKind)";

                case "-15":
                    return "未定义快递类别的转单获取";

                case "-710":
                    return "iCID错误，未提供或小于1";

                case "-711":
                    return "iCID错误，客户不存在";

                case "-720":
                    return "TimeStamp 错误，超出了同步阈值";

                case "-730":
                    return "MD5 错误，长度不是32字符";

                case "-731":
                    return "MD5 错误，不匹配";

                default:
                    return "未知错误";
            }
        }

        /// <summary>
        /// 获取Cno
        /// </summary>
        /// <param name="logisticsWay">物流渠道(cEmsKind:渠道代码)</param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public string GetCNO(string TrackingNumber, string logisticsWay, long timestamp)
        {
            // The character range matches common CJK ideographs. A caller-supplied tracking number
            // containing any of them is rejected.
            var pattern = "[\u4e00-\u9fa5]";
            Regex r = new Regex(pattern);
            // A non-blank tracking number is returned as it is, with no request. Only a blank one
            // makes the service assign a number from the given channel.
            if (!string.IsNullOrWhiteSpace(TrackingNumber))
            {
                if (r.IsMatch(TrackingNumber))
                {
                    throw new Exception("运单号不能含有汉字");
                }
                else
                {
                    return TrackingNumber;
                }
            }
            // The timestamp parameter is not read. A fresh server timestamp is fetched here and
            // signs the DoGetNo request.
            using (var webClient = new WebClient())
            {
                _timestamp = ToTimestamp();

                var getCNoData = new
                {
                    cCmd = "DoGetNo",
                    icId = Account.Id,
                    aTimeStamp = _timestamp,
                    cEmsKind = logisticsWay,
                    aMD5 = Md5,
                    iSP_Type = 0
                };

                var reply = JObject.Parse(Encoding.UTF8.GetString(webClient.UploadData(ServiceUrl + SumbitUri, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(getCNoData)))));
                var returnValue = reply["ReturnValue"].Value<int>();

                // Only 1 counts as success and 0 has its own message. Any other code goes to the
                // int overload.
                if (returnValue == 1)
                {
                    return reply["cNo"].Value<string>();
                }
                else if (returnValue == 0)
                {
                    throw new Exception("获取转单号失败，有可能该渠道没有资源或未定义，请联系物流公司！");
                }

                // returnValue is an int, so this calls the int overload, which also covers -9999
                // and the -8xx codes and puts the code in its default text.
                throw new Exception(GetErrorMessage(returnValue));
            }
        }

        /// <summary>
        /// 功能:获取API错误信息
        /// </summary>
        /// <param name="errorCode">int型错误的代码</param>
        /// <returns></returns>
        private string GetErrorMessage(int errorCode)
        {
            // Int version of the code table. Its default message includes the numeric code, e.g.
            // "-5" appears in the text.
            switch (errorCode)
            {
                case 0:
                    return "没有结果或零处理";

                case -1:
                    return "唯一性字段值重复，操作失败";

                case -2:
                    return "记录不存在，操作失败";

                case -3:
                    return "未提供必须的请求参数，操作失败";

                case -4:
                    return "请求不支持，版本错误或请求未实现";

                case -7:
                    return "安全效验失败，不是配置的IP或数字签名错误";

                case -8:
                    return "未获授权";

                case -9:
                    return "EMSDate.dll程序错误，通常为数据库查询失败";

                case -9999:
                    return "数据库忙，稍后再试！";

                case -14:
                    return "未提供快递类别(cEmsKind)";

                case -15:
                    return "未定义快递类别的转单获取";

                case -710:
                    return "iCID错误，未提供或小于1";

                case -711:
                    return "iCID错误，客户不存在";

                case -720:
                    return "TimeStamp 错误，超出了同步阈值";

                case -730:
                    return "MD5 错误，长度不是32字符";

                case -731:
                    return "MD5 错误，不匹配";

                case -810:
                    return "cEmsKind错误，不支持";

                case -820:
                    return "iSP_Type错误，接口不支持";

                case -821:
                    return "iSP_Type错误，相关接口未初始化";

                default:
                    return $"未知错误，错误代码：{errorCode}";
            }
        }

        #endregion 上传订单

        #region 通用验证方法

        /// <summary>
        /// 重写订单验证
        /// </summary>
        /// <param name="order"></param>
        protected override void ValidateOrderDataType(LogisticsOrderLDO order)
        {
            // Rejects any order that is not NiumenLogisticsOrderLDO, and any order with no
            // products.
            var niumenOrder = order as NiumenLogisticsOrderLDO;
            if (niumenOrder == null)
                throw new Exception("物流订单为空");

            if (order.ProductList == null || order.ProductList.Count == 0)
                throw new Exception("订单产品为空");

            // A non-blank Error on the order is thrown as the validation message.
            if (!string.IsNullOrWhiteSpace(niumenOrder.Error))
            {
                throw new Exception(niumenOrder.Error);
            }
        }

        /// <summary>
        /// 打印参数验证
        /// </summary>
        protected override void ValidatePrintParameterDataType(PrintParameterLDO printParameter)
        {
            // Both a null parameter object and a blank label fail, since every print payload puts
            // the label or a format derived from it into the request.
            if (printParameter == null)
                throw new Exception("打印参数不能为空");

            if (string.IsNullOrWhiteSpace(printParameter.Label))
                throw new Exception("不是有效的打印标签");
        }

        /// <summary>
        /// 账号验证
        /// </summary>
        protected override void ValidateAccountDataType(LogisticsAccountLDO account)
        {
            // Id and SecretKey must both be non-blank, because Md5 and every request are built
            // from them.
            if (account == null)
            {
                throw new Exception("账号为空");
            }

            if (string.IsNullOrWhiteSpace(account.Id))
            {
                throw new Exception("账户为空");
            }

            if (string.IsNullOrWhiteSpace(account.SecretKey))
            {
                throw new Exception("授权码为空");
            }
        }

        /// <summary>
        /// 验证账户
        /// </summary>
        /// <returns></returns>
        protected override bool VerifyAccount()
        {
            // Posts the id, the secret key and a server timestamp to the submit path. The
            // timestamp comes from a separate ToTimestamp request.
            using (WebClient webClient = new WebClient())
            {
               Helper.GetMd5(Account.Id + ToTimestamp().ToString() + Account.SecretKey);
                var json = JsonConvert.SerializeObject(new
                {
                    iCID = Account.Id,
                    SKey = Account.SecretKey,
                    aTimeStamp = ToTimestamp()
                });
                var result = null as string;

                try
                {
                    result = Encoding.UTF8.GetString(webClient.UploadData(ServiceUrl + SumbitUri, Encoding.UTF8.GetBytes(json)));

                    if (result != null)
                    {
                        var reply = JObject.Parse(result);
                        int returnValue = reply["ReturnValue"].Value<int>();
                        // A positive ReturnValue means the account was accepted. Otherwise the
                        // reply's errMsg and errCode form the message.
                        if (returnValue > 0)
                        {
                            return true;
                        }

                        // The message is errMsg in parentheses followed by errCode, e.g. "(bad
                        // key)-731".
                        throw new Exception($"({reply.Value<string>("errMsg")}){reply.Value<string>("errCode")}");
                    }
                    throw new Exception("用户Id或授权密钥不正确！");
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        protected long ToTimestamp()
        {
            // Gets the server's current timestamp. Every call is a separate HTTP GET, which is why
            // each request builder calls it once and keeps the result in _timestamp.
            using (var webClient = new WebClient())
            {
                var json = JsonConvert.SerializeObject(new { cCmd = "TimeStamp" });
                var result = string.Empty;

                try
                {
                    // The submit path already holds a query, so the JSON command is appended after
                    // "&" as raw, unencoded text.
                    result = webClient.DownloadString(string.Format("{0}&{1}", ServiceUrl + SumbitUri, json));
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message);
                }

                // The timestamp is read from the reply's ReturnValue. A missing field or
                // non-numeric text makes the parse or conversion throw.
                return Convert.ToInt64((JObject.Parse(result))["ReturnValue"].ToString());
            }
        }

        #endregion 通用验证方法
    }
}
