/*
 * Wraps the XML endpoints for tracking, label generation and the OAuth token exchange. Each
 * request is built as an XML string, posted through HttpUtil.Post, and the reply is loaded into an
 * XmlDocument. Every public method first reads the shared response fields through
 * CreateExtensionResponse and returns early when error_message is set; otherwise it fills the
 * remaining fields with XPath lookups. The two token methods take their client id and secret from
 * DeveloperConfig, whose sandbox or production choice follows the API base URI.
 */
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel;
using Garnevex.Logistics.Sdk.Properties;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail
{
    /// <summary>
    /// Wish邮接口，官方文档：https://community.merchant.wish.com/t/topic/5106
    /// </summary>
    public class WishMailExtension
    {
        private readonly ILogisticsCompanyInfo _companyInfo;

        /// <summary>
        /// The resolved company info supplies the base URI for every endpoint and, for the token
        /// calls, decides between sandbox and production credentials.
        /// </summary>
        public WishMailExtension(ILogisticsAuthInfo logisticsAuthInfo)
        {
            _companyInfo = CompanyInfoHelper.GetCompanyInfo(logisticsAuthInfo.LogisticsCompany);
        }

        /// <summary>
        /// 物流订单追踪接口
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        /// <param name="trackNos">运单列表<see cref="ExtensionModel.GetTrackingInfoRes"/></param>
        /// <param name="language">回传物流状态描述时，使用的语言。</param>
        public GetTrackingInfoRes GetTrackingInfo(string accessToken, List<string> trackNos, string language = "cn")
        {
            // Example: token T, language "cn" and numbers ["A1","B2"] give
            // <tracks><access_token>T</access_token><language>cn</language><track><barcode>A1</barcode></track><track><barcode>B2</barcode></track></tracks>.
            // A null trackNos throws ArgumentNullException from Select.
            var xml
                = "<tracks>" +
                    "<access_token>" + accessToken + "</access_token>" +
                    "<language>" + language + "</language>" +
                    string.Join(string.Empty, trackNos.Select((p) =>
                    {
                        return "<track><barcode>" + p + "</barcode></track>";
                    }))
                  + "</tracks>";
            var xmlDoc = RequestByDocument(_companyInfo.Service.ApiUri + "/api/v2/tracking", xml);
            var res = xmlDoc.CreateExtensionResponse<GetTrackingInfoRes>();
            if (!string.IsNullOrWhiteSpace(res.error_message))
            {
                return res;
            }
            // The list is created only after the error check, so an error reply leaves tracks
            // unset.
            res.tracks = new List<TrackingInfo>();
            // The XPaths inside each entry are relative to that entry, so every entry gets its own
            // track, date and status.
            foreach (XmlNode item in xmlDoc.SelectNodes("//tracks"))
            {
                // Missing attributes give null through the null-conditional, so an entry without
                // error_message is treated as a success.
                var error_message = item.Attributes["error_message"]?.InnerText;
                var barcode = item.Attributes["barcode"]?.InnerText;
                if (string.IsNullOrWhiteSpace(error_message))
                {
                    var track = item.SelectSingleNode(".//track");
                    // Absent child elements become null fields, except status_number, which
                    // becomes -1 when missing; a present but non-numeric value makes int.Parse
                    // throw FormatException.
                    var trackMsg = new TrackingInfo
                    {
                        barcode = barcode,
                        date = track.SelectSingleNode(".//date")?.InnerText,
                        status_number = int.Parse(track.SelectSingleNode(".//status_number")?.InnerText ?? "-1"),
                        status_desc = track.SelectSingleNode(".//status_desc")?.InnerText,
                        city = track.SelectSingleNode(".//city")?.InnerText,
                        state = track.SelectSingleNode(".//state")?.InnerText,
                        country_code = track.SelectSingleNode(".//country_code")?.InnerText,
                        remark = track.SelectSingleNode(".//remark")?.InnerText
                    };
                    res.tracks.Add(trackMsg);
                }
                else
                {
                    // Failed entries keep their barcode and message, so the result has one item
                    // per tracks element, in document order.
                    res.tracks.Add(new TrackingInfo { barcode = barcode, error_message = error_message });
                }
            }
            return res;
        }

        /// <summary>
        /// 标签打印接口，返回运单标准文档的下载链接
        /// </summary>
        /// <param name="accessToken">调用方通过create_partner_token API生成的authorized access token</param>
        /// <param name="printcode">打印的样式码：0：打印大面单   1：打印小面单 2：打印电子面单，只返回打印链接</param>
        /// <param name="printlang">打印标签的语言：0：打印语言为中文  1：打印语言为英文  2：打印语言为混合语言</param>
        /// <param name="logisticsNos">物流订单号列表，物流渠道提供的物流订单号，物流主键</param>
        public GenerateLabelRes GenerateLabel(string accessToken,
            int printlang,
            int printcode,
            List<string> logisticsNos)
        {
            // Barcodes are concatenated with no separator; for example, ["L1","L2"] produce
            // <barcode>L1</barcode><barcode>L2</barcode> inside <barcodes>.
            var xml
                                    = "<root>" +
                                    "<access_token>" + accessToken + "</access_token>" +
                                    "<printlang>2</printlang>" +
                                    "<printcode>2</printcode>" +
                                    "<barcodes> " +
                                    string.Join(string.Empty, logisticsNos.Select((p) =>
                                    {
                                        return "<barcode>" + p + "</barcode>";
                                    }))
                                    + "</barcodes>" +
                            "</root>";

            var xmlDoc = RequestByDocument(_companyInfo.Service.ApiUri + "/api/v2/generate_label", xml);
            var res = xmlDoc.CreateExtensionResponse<GenerateLabelRes>();
            if (!string.IsNullOrWhiteSpace(res.error_message)) return res;
            // "//PDF_URL" takes the first such element anywhere in the reply; if none exists,
            // PDF_URL stays null.
            res.PDF_URL = xmlDoc.SelectSingleNode("//PDF_URL")?.InnerText;
            return res;
        }

        /// <summary>
        /// 刷新授权token的过期时间,time前缀的为Unix时间戳
        /// </summary>
        /// <param name="refreshToken">调用方通过create_partner_token API生成的 refresh token</param>
        public RefreshTokenRes RefreshToken(string refreshToken)
        {
            // Create returns null for a blank ApiUri, so the next line requires the company's API
            // base URI to be set.
            var developerConfig= DeveloperConfig.Create(_companyInfo.Service.ApiUri);
            var client_id = developerConfig.ClientId;
            var client_secret = developerConfig.ClientSecret;

            // string.Format fills {0} to {2} in order with client id, secret and refresh token,
            // and grant_type is fixed to refresh_token.
            var xml = string.Format(@"<?xml version=""1.0"" ?>
                        <root>
                            <client_id>{0}</client_id>
                            <client_secret>{1}</client_secret>
                            <refresh_token>{2}</refresh_token>
                            <grant_type>refresh_token</grant_type>
                        </root>", client_id, client_secret, refreshToken);
            var xmlDoc = RequestByDocument(_companyInfo.Service.ApiUri + "/api/v2/oauth/refresh_token", xml);
            var res = xmlDoc.CreateExtensionResponse<RefreshTokenRes>();
            if (!string.IsNullOrWhiteSpace(res.error_message)) return res;
            res.user_id = xmlDoc.SelectSingleNode("//user_id")?.InnerText;
            res.token_type = xmlDoc.SelectSingleNode("//token_type")?.InnerText;
            res.access_token = xmlDoc.SelectSingleNode("//access_token")?.InnerText;
            res.refresh_token = xmlDoc.SelectSingleNode("//refresh_token")?.InnerText;
            // When expires_in or expiry_time is absent the value becomes -1; non-numeric text
            // makes long.Parse throw.
            res.expires_in = long.Parse(xmlDoc.SelectSingleNode("//expires_in")?.InnerText ?? "-1");
            res.expiry_time = long.Parse(xmlDoc.SelectSingleNode("//expiry_time")?.InnerText ?? "-1");
            return res;
        }

        public AccessTokenRes AccessToken(string code)
        {
            var developerConfig = DeveloperConfig.Create(_companyInfo.Service.ApiUri);
            var client_id = developerConfig.ClientId;
            var client_secret = developerConfig.ClientSecret;
            // CallbackUrl comes from the WishMailCallback app setting or its fixed default and is
            // sent as redirect_uri.
            var redirect_uri = developerConfig.CallbackUrl;

            var xml = string.Format(@"<?xml version=""1.0"" ?>
                        <root>
                            <client_id>{0}</client_id>
                            <client_secret>{1}</client_secret>
                            <redirect_uri>{2}</redirect_uri>
                            <grant_type>authorization_code</grant_type>
                            <code>{3}</code>
                        </root>", client_id, client_secret, redirect_uri, code);
            var xmlDoc = RequestByDocument(_companyInfo.Service.ApiUri + "/api/v2/oauth/access_token", xml);
            var res = xmlDoc.CreateExtensionResponse<AccessTokenRes>();
            if (!string.IsNullOrWhiteSpace(res.error_message)) return res;
            // The reply is read with the same XPath lookups as RefreshToken, including -1 for
            // absent expiry fields.
            res.user_id = xmlDoc.SelectSingleNode("//user_id")?.InnerText;
            res.token_type = xmlDoc.SelectSingleNode("//token_type")?.InnerText;
            res.access_token = xmlDoc.SelectSingleNode("//access_token")?.InnerText;
            res.refresh_token = xmlDoc.SelectSingleNode("//refresh_token")?.InnerText;
            res.expires_in = long.Parse(xmlDoc.SelectSingleNode("//expires_in")?.InnerText ?? "-1");
            res.expiry_time = long.Parse(xmlDoc.SelectSingleNode("//expiry_time")?.InnerText ?? "-1");
            return res;
        }

        #region private
        private static string Request(string url, string xml)
        {
            try
            {
                // A null RequestHeadData means no Content-Type is set for the XML body.
                return HttpUtil.Post(url, null, xml);
            }
            catch (WebException ex)
            {
                // An error status still carries a body, which is returned for the caller to parse
                // as XML; a failure with no response is rethrown.
                if (ex.Response != null)
                {
                    using (Stream stream = ex.Response.GetResponseStream())
                    {
                        return new StreamReader(stream, Encoding.UTF8).ReadToEnd();
                    }
                }
                else
                {
                    throw;
                }
            }
        }

        private static XmlDocument RequestByDocument(string url, string xml)
        {
            var responseBody = Request(url, xml);
            var xmlDoc = new XmlDocument();
            // With XmlResolver null, LoadXml resolves no external entities or DTDs referenced by
            // the reply.
            xmlDoc.XmlResolver = null;
            // LoadXml throws XmlException if the reply is empty or not well-formed, for example a
            // plain-text error page.
            xmlDoc.LoadXml(responseBody);
            return xmlDoc;
        }
        #endregion
    }
}
