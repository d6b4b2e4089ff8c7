/*
 * A dialog that asks the carrier to generate shipping labels for a set of order numbers and hands
 * the returned print address to ProcessHelper.OpenUri. Build_Click takes the default account and
 * builds the request XML with BuildPrintData from the chosen paper size and checkboxes. It then
 * passes the XML to ThreadProxy.Execute with OnBuildLabel, which posts it to the carrier's
 * getOrderPrintLabel action. BuildLabelCallback reads the reply, first as XML with Ack and
 * printurl elements. If the reply does not parse, it falls back to pattern matching on the raw
 * text. GetPrintType fills the paper-size list, whose entries depend on the carrier.
 */
using JSON.GTA.API.Contract.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// PrintLabels.xaml 的交互逻辑
    /// </summary>
    public partial class PrintLabels
    {
        LogisticsCompany _company;
        string[] _numbers;
        public PrintLabels(string[] corpbillids, LogisticsCompany company)
        {
            // A null or empty array of order numbers is rejected before any UI is built.
            if (corpbillids == null || corpbillids.Length == 0)
                throw new ArgumentNullException("numbers");

            _company = company;

            InitializeComponent();

            cmb_PaperSize.ItemsSource = GetPrintType();
            // The first paper entry, "EUB A4", is preselected so that BuildPrintData always has a
            // SelectedValue to read.
            cmb_PaperSize.SelectedIndex = 0;
            _numbers = corpbillids;
        }

        private void Build_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Uses the account marked IsDefault from GetAccountLDO, which may first migrate
                // and save the legacy login pair. If no account is marked default, the dialog
                // reports an empty account and no request is sent.
                var userInfo = Helper.GetAccountLDO(_company).FirstOrDefault(s => s.IsDefault);
                if (userInfo != null)
                {
                    IsShowProgressBar = true;
                    ProgressMessage = "正在生成打印标签……";
                    // BuildPrintData is evaluated here, before Execute is called, so the checkbox
                    // and combo box states are read in this handler. OnBuildLabel receives only
                    // the finished XML string, and its return value reaches BuildLabelCallback as
                    // result.Result.
                    JSON.GTA.Utilities.ThreadProxy.Execute<string, string>(OnBuildLabel, BuildPrintData(userInfo), BuildLabelCallback, null);
                }
                else
                {
                    throw new Exception("账户和验证码为空");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private string OnBuildLabel(string printData)
        {
            string doc = string.Empty;
            using (var web = new System.Net.WebClient())
            {
                try
                {
                    web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // The request goes to GetUrl plus the action, for example
                    // ".../WebCOrder?action=getOrderPrintLabel". The body is a form field "xml="
                    // carrying the URL-encoded request, and the response bytes are decoded as
                    // UTF-8.
                    doc = System.Text.Encoding.UTF8.GetString(web.UploadData(Helper.GetUrl(_company) + "action=getOrderPrintLabel", System.Text.Encoding.UTF8.GetBytes(string.Format("xml={0}", System.Net.WebUtility.UrlEncode(printData)))));
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            return doc;
        }

        private void BuildLabelCallback(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            // The progress bar is hidden before any branch, so it is off both on error and on
            // success.
            IsShowProgressBar = false;
            string template = string.Empty;
            if (result.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                return;
            }
            else
            {
                template = result.Result.ToString();
            }
            if (!string.IsNullOrWhiteSpace(template))
            {
                try
                {
                    var reponseDoc = new XmlDocument();
                    reponseDoc.XmlResolver = null;
                    reponseDoc.LoadXml(template.Replace("&", "%json%"));
                    // The Ack text is compared in lower case, so "True" and "TRUE" both count as
                    // success.
                    var ack = reponseDoc.GetElementInnerText("Ack").ToLower();
                    if (ack == "true")
                    {
                        var printUrl = reponseDoc.GetElementInnerText("printurl").Replace("%json%", "&");
                        // The print address is opened, and the dialog closed, only if it parses as
                        // an absolute http or https URI.
                        if (IsWebUri(printUrl))
                        {
                            JSON.GTA.ControlLibrary.ProcessHelper.OpenUri(printUrl);
                            Close();
                        }
                        else
                        {
                            JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("打印标签出现未知错误，请检查！");
                        }
                    }
                    else if (ack == "false")
                    {
                        // A false Ack shows the text of the reply's "Errror" element, spelled
                        // exactly as the code looks it up.
                        JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(reponseDoc.GetElementInnerText("Errror"));
                    }
                    else
                    {
                        JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("打印标签出现未知错误，请检查！");
                    }
                }
                //返回的XML不合格式时，直接判断文本是否成功
                catch
                {
                    //兼容返回格式不规范的接口
                    System.Text.RegularExpressions.Regex OrderNumPattern = new System.Text.RegularExpressions.Regex(@"><Ack>true</Ack><");
                    // This branch is reached only when the reply cannot be loaded as XML. The
                    // literal "><Ack>true</Ack><" is then searched in the raw text, so a success
                    // flag is still detected even though the document is malformed.
                    if (OrderNumPattern.IsMatch(template))
                    {
                        var reponseDoc = new XmlDocument();
                        reponseDoc.XmlResolver = null;
                        string errormessage = null;
                        try
                        {
                            // Each "br" becomes "br/", so for example "<br>" turns into the
                            // self-closing "<br/>" and a second parse can succeed. If it still
                            // fails, errormessage stays null and the URL search below runs.
                            reponseDoc.LoadXml(template.Replace("br", "br/"));
                            errormessage = reponseDoc.GetElementInnerText("message");
                        }
                        catch (XmlException)
                        {
                        }
                        if (!string.IsNullOrWhiteSpace(errormessage))
                        {
                            JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(errormessage);
                        }
                        else
                        {
                            System.Text.RegularExpressions.Regex UriPattern = new System.Text.RegularExpressions.Regex(@"http://.+fontSize=[0-9]{1,2}|https://.+fontSize=[0-9]{1,2}");
                            var uri = UriPattern.Match(template).Value;
                            if (IsWebUri(uri))
                            {
                                JSON.GTA.ControlLibrary.ProcessHelper.OpenUri(uri);
                                Close();
                            }
                            else
                            {
                                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("打印标签出现未知错误，请检查！");
                            }
                        }
                    }
                    else
                    {
                        // A reply without the Ack success text is shown to the user as it is.
                        JSON.GTA.ControlLibrary.MessageBoxHelper.ShowDialogMessage(template);
                    }
                }
            }
            else
            {
                // An empty or whitespace-only reply gets the same generic error message as an
                // unusable print address.
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("打印标签出现未知错误，请检查！");
            }
        }

        private string BuildPrintData(LogisticsAccount userInfo)
        {
            using (var sw = new System.IO.StringWriter())
            {
                var writer = XmlWriter.Create(sw);


                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

                writer.WriteStartElement("GeOrdertPrintServiceRequest");

                // WriteElement skips blank values, so an empty token, client ID or paper value
                // leaves its element out of the request.
                WriteElement(writer, "authtoken", userInfo.AccountPassword.Trim());

                WriteElement(writer, "clientid", userInfo.AccountId.Trim());

                WriteElement(writer, "corpbillid", string.Join(",", _numbers));

                WriteElement(writer, "url", Helper.GetUrl(_company).Substring(0, Helper.GetUrl(_company).LastIndexOf("/")));

                WriteElement(writer, "paper", cmb_PaperSize.SelectedValue.ToString());

                string content = string.Empty;
                // Each checked box appends its code and a comma, and the last comma is cut off.
                // For example, address and info checked give "1,3". With no box checked, the
                // content element is omitted.
                if (ckbAddr.IsChecked == true)
                {
                    content += "1,";
                }
                if (ckbPrice.IsChecked == true)
                {
                    content += "2,";
                }
                if (ckbInfo.IsChecked == true)
                {
                    content += "3,";
                }
                if (!string.IsNullOrWhiteSpace(content))
                {
                    WriteElement(writer, "content", content.Substring(0, content.Length - 1));
                }
                // Unlike content, ifprinttime is always sent, as "1" when the box is checked and
                // "0" otherwise.
                if (ckb_IsPrintTime.IsChecked == true)
                {
                    WriteElement(writer, "ifprinttime", "1");
                }
                else
                {
                    WriteElement(writer, "ifprinttime", "0");
                }
                writer.WriteEndElement();

                writer.Flush();
                writer.Close();
                // The writer is flushed and closed before reading, so the StringWriter holds the
                // complete document.
                return sw.ToString();
            }
        }

        private IEnumerable<KeyValuePair<string, string>> GetPrintType()
        {

            // Five entries are shared by every carrier. Each pair is a display name and the paper
            // value sent in the request; the branches below append entries per carrier.
            var list = new List<KeyValuePair<string, string>>{
                new KeyValuePair<string, string>("EUB A4", "00"),
                new KeyValuePair<string, string>("EUB 4x4", "01"),
                new KeyValuePair<string, string>("EUB 4x6", "03"),
                new KeyValuePair<string, string>("标签(100*100)", "100-100"),
                new KeyValuePair<string, string>("标签(100*150)", "100-150"),
            };
            // NBTaidawanbang gets the same extra entries as the default branch plus two more at
            // the end. DGshaxiading gets its own three entries instead.
            if (_company == LogisticsCompany.NBTaidawanbang)
            {
                list.Add(new KeyValuePair<string, string>("标签(80*64)", "80-64"));
                list.Add(new KeyValuePair<string, string>("标签(80*86)", "80-86"));
                list.Add(new KeyValuePair<string, string>("A4", "00"));
                list.Add(new KeyValuePair<string, string>("4*4标签", "01"));
                list.Add(new KeyValuePair<string, string>("00", "00"));
                list.Add(new KeyValuePair<string, string>("A4(3张)", "A4-3"));
                list.Add(new KeyValuePair<string, string>("A4 6张(80*86)", "A4-6"));
                list.Add(new KeyValuePair<string, string>("A4(8张)", "A4-8"));
                list.Add(new KeyValuePair<string, string>("A4(4张)", "A4-4"));
                list.Add(new KeyValuePair<string, string>("A4 6张(100*100)", "A4-6-1"));
                list.Add(new KeyValuePair<string, string>("A4 2张(100*100)", "A4-2"));
                list.Add(new KeyValuePair<string, string>("广州/佛山挂号8国", "1"));
                list.Add(new KeyValuePair<string, string>("深圳挂号8国", "lab10_10"));
            }
            else if (_company == LogisticsCompany.DGshaxiading)
            {
                list.Add(new KeyValuePair<string, string>("A4(1 张)", "A4-1"));
                list.Add(new KeyValuePair<string, string>("A4 3 个订单", "A4-6-3"));
                list.Add(new KeyValuePair<string, string>("A4 2 个订单+配货", "A4-6-1"));
            }
            else
            {
                list.Add(new KeyValuePair<string, string>("标签(80*64)", "80-64"));
                list.Add(new KeyValuePair<string, string>("标签(80*86)", "80-86"));
                list.Add(new KeyValuePair<string, string>("A4", "00"));
                list.Add(new KeyValuePair<string, string>("4*4标签", "01"));
                list.Add(new KeyValuePair<string, string>("00", "00"));
                list.Add(new KeyValuePair<string, string>("A4(3张)", "A4-3"));
                list.Add(new KeyValuePair<string, string>("A4 6张(80*86)", "A4-6"));
                list.Add(new KeyValuePair<string, string>("A4(8张)", "A4-8"));
                list.Add(new KeyValuePair<string, string>("A4(4张)", "A4-4"));
                list.Add(new KeyValuePair<string, string>("A4 6张(100*100)", "A4-6-1"));
                list.Add(new KeyValuePair<string, string>("A4 2张(100*100)", "A4-2"));
            }
            return list;
        }

        private static bool IsWebUri(string value)
        {
            Uri uri;
            // Accepts only absolute URIs with the http or https scheme. Relative paths, other
            // schemes and empty text return false.
            return Uri.TryCreate(value, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        private void WriteElement(XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                writer.WriteElementString(name, value);
            }
        }
    }
}
