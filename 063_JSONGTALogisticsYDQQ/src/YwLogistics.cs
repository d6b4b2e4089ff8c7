/*
 * Connects this carrier to the host's ILogistics2 and ILogistics5 contracts and reports
 * LogisticsCompany.YDQQ. Order creation and label printing are handed to dialogs. GetPdfLabel
 * fetches a single label over HTTP. It picks the number to send, and GetLable then chooses an
 * account from Helper.GetAccounts using the second hyphen-separated part of that number, falling
 * back to the first open account. GetLable posts the first part as an XML string to the service's
 * label address and returns the raw response bytes.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Net;

namespace JSON.GTA.Logistics.YDQQ
{
    /// <summary>
    /// 鹰狄国际物流
    /// </summary>
    internal class YwLogistics : ILogistics2, IDisposable, ILogistics5
    {
        public LogisticsCompany Company
        {
            get
            {
                return LogisticsCompany.YDQQ;
            }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Fully qualified because inside this method the simple name CreateOrders would bind
            // to the method itself rather than to the dialog type.
            return JSON.GTA.Logistics.YDQQ.CreateOrders.ShowDialog(datas, type);
        }

         public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            throw new UnlicensedException("无效的授权，请重试");
        }

        private string GetElementInnerText(XmlNode rootNode, string xPath)
        {
            XmlNode node = rootNode.SelectSingleNode(xPath);

            if (null == node)
            {
                return string.Empty;
            }
            return node.InnerText;
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var dialog = new PrintLabels(packageList);
            // Only a dialog result equal to true counts as success; false or no result gives
            // false.
            return dialog.ShowDialog() == true;
        }

        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            // A non-blank PostAccountId takes priority; otherwise the tracking number is sent.
            if (!string.IsNullOrWhiteSpace(package.PostAccountId))
            {
                return GetLable(package.PostAccountId);
            }
            return GetLable(package.TrackNumber);
        }

        byte[] GetLable(string numberList)
        {
            
            using (WebClient wc = new WebClient())
            {
                //请求头  
                try
                {
                    var accounts = Helper.GetAccounts();
                    if (accounts == null || accounts.Count == 0)
                    {
                        throw new Exception("请输入账号密码!");
                    }
                    // Given "ABC123-acct1", parts is ["ABC123", "acct1"]: acct1 picks the account
                    // by name and ABC123 becomes the posted number. Without a hyphen, no name can
                    // match and the first account with IsOpen set is used.
                    var parts = numberList.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    var account = accounts.FirstOrDefault(t => parts.Length > 1 && t.AccountName == parts[1]);
                    if (account == null)
                    {
                        account = accounts.FirstOrDefault(t => t.IsOpen);
                    }
                    // The stored AccountPwd is sent unchanged after "basic ". The account name and
                    // the fixed segment A10x10L are placed in the URL path.
                    wc.Headers[HttpRequestHeader.Authorization] = "basic " + account.AccountPwd;
                    wc.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    Uri addressUri = new Uri(string.Format("{0}/Users/{1}/Expresses/{2}Label", Helper.GetServiceUri(), account.AccountName, "A10x10L"));
                    //参数  
                    string parameter = string.Format("<string>{0}</string>", string.Join(",", new string[] { numberList.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries)[0] }));
                    // Encoded as UTF-8 to match the charset declared in the ContentType header.
                    byte[] postData = Encoding.UTF8.GetBytes(parameter);
                    //上传数据并返回响应  
                    return wc.UploadData(addressUri, postData);
                }
                catch
                {
                    throw;
                }
            }
        }

        public void Dispose()
        {

        }
    }
}
