/*
 * Adapts one logistics provider's SOAP web service to the provider base class: it submits shipping
 * orders, lists the provider's transport channels and builds a label print link. Submission flows
 * from SubMit through GetSubmit, which builds the order XML from GetOrderData, wraps it with the
 * account token in GetSubmitData's envelope, posts it to the submit URI and maps the reply to a
 * result. Each call reads the account token from the auth info's "AccountToken" entry, while
 * _companyInfo supplies the service URIs and the company code. Text values pass through Encode
 * before they enter XML, and tokens are masked by MaskToken before requests or results are logged.
 */
namespace Garnevex.Logistics.Sdk.Logistics
{
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Web;
	using System.Xml;
	using Garnevex.Logistics.Sdk.Common.Common;
	using Garnevex.Logistics.Sdk.Common.Common.HTTP;
	using Garnevex.Logistics.Sdk.Exceptions;
	using Garnevex.Logistics.Sdk.Properties;
	using Garnevex.Logistics.Sdk.Common;

	internal class Szice : LogisticsProviderBase
	{
		/// <summary>
		/// Resolved once in the constructor from the auth info's company; it supplies SubmitUri,
		/// PrintUri and the Code stamped on every submit result.
		/// </summary>
		private readonly ILogisticsCompanyInfo _companyInfo;

		public Szice(ILogisticsAuthInfo logisticsAuthInfo)
								: base(logisticsAuthInfo)
		{
			_companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
		}

		/// <summary>
		/// 提交物流订单
		/// </summary>
		/// <param name="requestSubLogisticsData">请求物流提交单数据</param>
		/// <returns>提交物流订单响应</returns>
		public override IResponseSubResult SubMit(IRequestSubData requestSubLogisticsData)
		{
			// The null-conditional makes a null request and a request with a null OrderInfo raise
			// the same exception; ChannelCode and ConfigInfo are not checked here.
			if (requestSubLogisticsData?.OrderInfo == null)
				throw new RequestParamException("SubData_NULL", "请求数据不能为空!");

			return GetSubmit(requestSubLogisticsData);
		}

		/// <summary>
		/// 获取物流渠道
		/// </summary>
		/// <returns></returns>
		public override List<Model.JsonChannel> GetLogisticsChannels()
		{
			List<Model.JsonChannel> chs = new List<Model.JsonChannel>();
			//HTTP header
			RequestHeadData headdata = new RequestHeadData { ContentType = "text/xml; charset=utf-8", SoapAction = String.Empty };
			// The channel list uses the same SubmitUri as order submission; only the operation
			// element inside the SOAP body differs.
			string postData = GetChannelsData(CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken"));
			//接受返回XML
			string returnXmlResult = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, headdata, postData));
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(returnXmlResult);
			// The comparison ignores case, so "True" also counts; any other reply yields an empty
			// list with no error detail.
			if (string.Compare(CompanyInfoConfig.GetElementInnerText(doc, "success"), "true", true) == 0)
			{
				// Each transportWays element becomes one channel; children other than code and
				// name are ignored, and a missing child leaves that property at its default.
				XmlNodeList returnListNode = doc.GetElementsByTagName("transportWays");
				foreach (XmlNode chNode in returnListNode)
				{
					Model.JsonChannel ch = new Model.JsonChannel();
					foreach (XmlNode node in chNode.ChildNodes)
					{
						switch (node.Name)
						{
							case "code":
								ch.Code = node.InnerText;
								break;

							case "name":
								ch.Title = node.InnerText;
								break;
						}
					}
					chs.Add(ch);
				}
			}
			return chs;
		}

		/// <summary>
		/// 获取待提交物流信息，并发送请求，接收返回的数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private IResponseSubResult GetSubmit(IRequestSubData data)
		{
			// Every failure below, including transport and XML errors, is turned into a failed
			// result instead of being thrown to the caller.
			try
			{
				//HTTP header
				RequestHeadData headdata = new RequestHeadData { ContentType = "text/xml; charset=utf-8", SoapAction = String.Empty };
				string accountToken = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken");
				// The order fragment is built first and later inserted unescaped into
				// createOrderRequest, because its values are already encoded one by one.
				string postData = GetSubmitData(GetOrderData(data.ChannelCode, data.OrderInfo, data.ConfigInfo), accountToken);
				//接受返回XML
				string returnXmlResult = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_companyInfo.Service.SubmitUri, headdata, postData));
				// Logging happens before parsing, so even a reply that is not valid XML is
				// recorded; only the outgoing body has the token masked.
				CompanyInfoHelper.LogAsyncObjData(data, MaskToken(postData, accountToken), returnXmlResult);
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(returnXmlResult);
				// Unlike the channel query, this check is case-sensitive.
				if (CompanyInfoConfig.GetElementInnerText(doc, "success") == "true")
				{
					// The print number is taken from the order's own package number, not from the
					// reply.
					ResponseSubResult returnResult = new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
					{
						IsSuccess = true,
						TrackingNo = CompanyInfoConfig.GetElementInnerText(doc, "trackingNo"),
						PrintNo = data.OrderInfo.PackageNumber
					};
					return returnResult;
				}
				else
				{
					// Blank parts are dropped before joining: code "E01" with empty info gives
					// "E01", and both present give "E01-Bad address".
					string errorCode = (CompanyInfoConfig.GetElementInnerText(doc, "errorCode"));
					string errorInfo = (CompanyInfoConfig.GetElementInnerText(doc, "errorInfo"));
					ResponseSubResult returnResult = new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
					{
						IsSuccess = false,
						ErrorMessages = string.Join("-", new string[] { errorCode, errorInfo }.Where<string>(t => !string.IsNullOrWhiteSpace(t)))
					};
					return returnResult;
				}
			}
			catch (WebException wex) when (wex.Response != null)
			{
				using (Stream stream = wex.Response.GetResponseStream())
				{
					using (StreamReader reader = new StreamReader(stream))
					{
						string xml = reader.ReadToEnd();
						XmlDocument doc = new XmlDocument();
						try
						{
							// The error body may not be XML, for example an HTML page, in which
							// case the exception message is returned instead.
							doc.LoadXml(xml);
						}
						catch (XmlException)
						{
							return new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
							{
								IsSuccess = false,
								ErrorMessages = wex.Message
							};
						}
						// SOAP faults report their details in faultcode and faultstring rather
						// than in errorCode and errorInfo.
						string faultCode = (CompanyInfoConfig.GetElementInnerText(doc, "faultcode"));
						string faultString = (CompanyInfoConfig.GetElementInnerText(doc, "faultstring"));
						ResponseSubResult returnResult = new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
						{
							IsSuccess = false,
							ErrorMessages = string.Join("-", new string[] { faultCode, faultString }.Where<string>(t => !string.IsNullOrWhiteSpace(t)))
						};
						return returnResult;
					}
				}
			}
			catch (Exception ex)
			{
				// A single message is still filtered, so a blank exception message produces an
				// empty ErrorMessages string.
				ResponseSubResult returnResult = new ResponseSubResult(_companyInfo.Code, data.ChannelCode)
				{
					IsSuccess = false,
					ErrorMessages = string.Join("-", new string[] { ex.Message }.Where<string>(t => !string.IsNullOrWhiteSpace(t)))
				};
				return returnResult;
			}
		}

		/// <summary>
		/// Replaces every occurrence of the token with "***". The empty-token guard matters because
		/// string.Replace throws ArgumentException on an empty old value.
		/// </summary>
		private static string MaskToken(string text, string token)
		{
			if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(token))
				return text;

			return text.Replace(token, "***");
		}

		/// <summary>
		/// 获取渠道数据～集合
		/// </summary>
		/// <returns></returns>
		private static string GetChannelsData(string AccountToken)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\">");
			sb.Append("<s:Body xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
			sb.Append("<getTransportWayList xmlns=\"http://service.hop.service.ws.hlt.com/\">");
			// The xmlns="" moves userToken out of the service namespace declared on its parent
			// element.
			sb.AppendFormat("<userToken xmlns =\"\">{0}</userToken>", Encode(AccountToken));
			sb.Append("</getTransportWayList>");
			sb.Append("</s:Body></s:Envelope>");
			return sb.ToString();
		}

		/// <summary>
		/// 提交物流信息～集合
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private static string GetSubmitData(string data, string AccountToken)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\">");
			sb.Append("<s:Body xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
			sb.Append("<createAndAuditOrder xmlns=\"http://service.hop.service.ws.hlt.com/\">");
			sb.AppendFormat("<userToken xmlns =\"\">{0}</userToken>", Encode(AccountToken));
			// The data argument is inserted raw, so callers must pass XML whose values have
			// already been encoded.
			sb.AppendFormat("<createOrderRequest xmlns=\"\">{0}</createOrderRequest>", data);
			sb.Append("</createAndAuditOrder>");
			sb.Append("</s:Body></s:Envelope>");
			return sb.ToString();
		}

		/// <summary>
		/// 获取订单～数据内容
		/// </summary>
		/// <param name="channelCode"></param>
		/// <param name="order"></param>
		/// <param name="configsValue"></param>
		/// <returns></returns>
		private static string GetOrderData(string channelCode, OrderInfo order, List<ConfigInfo> configsValue)
		{
			// Produces a sequence of sibling elements with no root of its own; they become the
			// children of createOrderRequest.
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<cargoCode>{0}</cargoCode>", Encode(CompanyInfoConfig.TryGetValue(configsValue, "PackageType")));
			sb.AppendFormat("<city>{0}</city>", Encode(order.City));
			sb.AppendFormat("<consigneeCompanyName>{0}</consigneeCompanyName>", Encode(order.CompanyName));
			sb.AppendFormat("<consigneeMobile>{0}</consigneeMobile>", Encode(order.Phone));
			sb.AppendFormat("<consigneeName>{0}</consigneeName>", Encode(order.Contact));
			sb.AppendFormat("<consigneePostcode>{0}</consigneePostcode>", Encode(order.PostCode));
			sb.AppendFormat("<consigneeTelephone>{0}</consigneeTelephone>", Encode(order.Tel));
			sb.AppendFormat("<consigneeStreetNo>{0}</consigneeStreetNo>", Encode(order.Address2));

			// A missing or blank declareCurrency setting falls back to "USD".
			string declareCurrency = CompanyInfoConfig.TryGetValue(configsValue, "declareCurrency");
			if (string.IsNullOrWhiteSpace(declareCurrency))
				declareCurrency = "USD";
			sb.AppendFormat("<declareCurrency>{0}</declareCurrency>", Encode(declareCurrency));

			//申报信息
			foreach (OrderDetailInfo detail in order.OrderDetails)
			{
				sb.Append("<declareItems>");
				sb.AppendFormat("<cnName>{0}</cnName>", Encode(detail.TradeNameCn));
				sb.AppendFormat("<customsNo>{0}</customsNo>", Encode(detail.HsCode));
				sb.AppendFormat("<name>{0}</name>", Encode(detail.TradeNameEn));
				sb.AppendFormat("<netWeight>{0}</netWeight>", detail.DeclareWeight / 1000);
				sb.AppendFormat("<pieces>{0}</pieces>", detail.Quantity);
				// SKU and properties are joined with a slash, so "SK1" and "Red" give "SK1/Red",
				// and a null properties value gives "SK1/".
				sb.AppendFormat("<productMemo>{0}</productMemo>", string.Join("/", new string[] { Encode(detail.SkuCode), Encode(detail.Properties) }));
				sb.AppendFormat("<unitPrice>{0}</unitPrice>", detail.DeclareValue);
				sb.Append("</declareItems>");
			}
			//收货人国家二字码,EE
			sb.AppendFormat("<destinationCountryCode>{0}</destinationCountryCode>", Encode(order.GetCountryCode()));
			sb.AppendFormat("<goodsCategory>{0}</goodsCategory>", Encode(CompanyInfoConfig.TryGetValue(configsValue, "GoodsCategorys")));
			sb.AppendFormat("<goodsDescription>{0}</goodsDescription>", Encode(CompanyInfoConfig.TryGetValue(configsValue, "GoodsDescription")));
			sb.AppendFormat("<insured>{0}</insured>", Encode(CompanyInfoConfig.TryGetValue(configsValue, "InsureType")));

			sb.AppendFormat("<orderNo>{0}</orderNo>", Encode(order.PackageNumber));
			// The package-level piece count is fixed at 1, whatever the item quantities are.
			sb.AppendFormat("<pieces>{0}</pieces>", 1);
			sb.AppendFormat("<province>{0}</province>", Encode(order.Province));
			// Province, city and street are joined with no separator, so "Zhejiang", "Hangzhou"
			// and "1 Road" become "ZhejiangHangzhou1 Road".
			sb.AppendFormat("<shipperAddress>{0}</shipperAddress>", Encode(order.SenderAddress.Province + order.SenderAddress.City + order.SenderAddress.StreetAddress));
			sb.AppendFormat("<shipperName>{0}</shipperName>", Encode(order.SenderAddress.Name));
			sb.AppendFormat("<shipperPostcode>{0}</shipperPostcode>", Encode(order.SenderAddress.PostCode));
			sb.AppendFormat("<shipperTelephone>{0}</shipperTelephone>", Encode(order.SenderAddress.Tel));
			sb.AppendFormat("<shipperMobile>{0}</shipperMobile>", Encode(order.SenderAddress.PhoneOrTel));
			sb.AppendFormat("<shipperMobile>{0}</shipperMobile>", Encode(order.SenderAddress.PhoneOrTel));
			// Newtonsoft writes the pair as an object with Key and Value properties, carrying the
			// tax id as Key and the email as Value.
			sb.AppendFormat("<additionalJson>{0}</additionalJson>", JsonConvert.SerializeObject(new KeyValuePair<string, string>(Encode(order.TaxId), Encode(order.Email))));
			// Per the code comment below, 2 means "no restriction". EU orders switch to 0, the
			// recipient.
			string prePaymentOfVat = "2";
			if (order.IsEU)
			{
				prePaymentOfVat = "0";
			}
			//发货方VAT税号
			sb.AppendFormat("<shipperTaxNo>{0}</shipperTaxNo>", Encode(order.IossNumber));
			//VAT是否预付 0收件人 1寄件人 2不限
			sb.AppendFormat("<prePaymentOfVat>{0}</prePaymentOfVat>", prePaymentOfVat);
			sb.AppendFormat("<street>{0}</street>", Encode(order.Address));
			sb.AppendFormat("<trackingNo>{0}</trackingNo>", Encode(order.TrackingNo));
			sb.AppendFormat("<transportWayCode>{0}</transportWayCode>", Encode(channelCode));
			// The parcel weight is always sent as 0; only the per-item net weights carry weight
			// data.
			sb.AppendFormat("<weight>{0}</weight>", 0);
			return sb.ToString();
		}

		private static string Encode(string text)
		{
			// Null and whitespace values are returned unchanged, and AppendFormat renders a null
			// as an empty element.
			if (string.IsNullOrWhiteSpace(text))
				return text;

			// Without a current web request, the code uses WebUtility.HtmlEncode instead of the
			// server's encoder.
			if (HttpContext.Current?.Server == null)
			{
				// Outside a web request, ampersands are removed before encoding, so "A&B" is sent
				// as "AB". Inside a request the value is encoded as it stands, giving "A&amp;B".
				return WebUtility.HtmlEncode(text.Replace("&", ""));
			}

			return HttpContext.Current.Server.HtmlEncode(text);
		}

		/// <summary>
		/// 物流打单
		/// </summary>
		/// <param name="requestPrintData"></param>
		/// <returns></returns>
		public override IResponsePrintResult Print(IRequestPrintData requestPrintData)
		{
			// Only the request itself is checked; PrintDatas is indexed directly, and only its
			// first entry is used.
			if (requestPrintData == null)
				throw new RequestParamException("PrintData_NULL", "请求数据不能为空!");

			string accountToken = CompanyInfoConfig.TryGetValue(LogisticsAuthInfo.AuthInfo, "AccountToken");
			StringBuilder sb = new StringBuilder();
			// PrintUri is a format string that takes the token as its first argument; order
			// numbers ["A1","B2"] are appended as "&orderNo=A1,B2".
			sb.AppendFormat(_companyInfo.Service.PrintUri, accountToken);
			sb.Append("&orderNo=" + string.Join(",", requestPrintData.PrintDatas[0].PrintNos));

			ResponsePrintResult response = new ResponsePrintResult { IsSuccess = true, Url = sb.ToString() };

			// Only a masked copy is logged; the response returned to the caller keeps the real
			// token in its URL.
			CompanyInfoHelper.LogAsyncObjData(requestPrintData, "", new ResponsePrintResult { IsSuccess = true, Url = MaskToken(response.Url, accountToken) });
			return response;
		}
	}
}
