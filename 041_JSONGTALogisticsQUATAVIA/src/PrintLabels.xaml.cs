/*
 * Label printing window: the user picks a label size, and Build sends the stored credentials, the
 * print code and the tracking numbers as an XML POST to Helper.PrintUrl. A reply with status 0 has
 * its PDF_URL opened and the window closed. Any other status shows the reply's error_message, and
 * a failed request shows a connection message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Logistics.QUATAVIA
{
    public partial class PrintLabels : BaseWindow
    {
        private string[] printIds;
        private QUATAVIALogistics Client;

        public PrintLabels(string[] trackings, QUATAVIALogistics client)
        {
            this.Client = client;
            this.printIds = trackings;
            InitializeComponent();
            // The combo lists PrintType, which pairs A4 with code 1 and 4x4 with code 2.
            this.labelSize.ItemsSource = PrintType;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            // Credentials are read here without ValidationLogin; GetXmlDatas takes element 0 as
            // the username and element 1 as the password.
            var datas = Helper.CusIdAndToken();

            string requestXml = GetXmlDatas(printIds, datas);


            string resp = null;
            using (WebClient webclient = new WebClient())
            {
                try
                {
                    resp = Encoding.UTF8.GetString(webclient.UploadData(Helper.PrintUrl, "POST", Encoding.UTF8.GetBytes(requestXml)));
                }
                catch
                {
                    // A network failure ends the click here with a message; nothing is retried.
                    MessageBoxHelper.ShowMessage(@"服务链接失败，请稍后再试或联系优邮客户！");
                    return;
                }
            }

            // An empty reply does nothing and leaves the window open.
            if (!string.IsNullOrWhiteSpace(resp))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the reply are not
                // fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(resp);

                if (string.Compare(xmlDoc.GetElementInnerText("status"), "0") == 0)
                {
                    var pdfUrl = xmlDoc.GetElementInnerText("PDF_URL");

                    try
                    {
                        // The window closes only after the URL opens; if opening fails, the window
                        // stays open and the raw URL is shown.
                        ProcessHelper.OpenUri(pdfUrl);
                        this.Close();
                    }
                    catch
                    {
                        MessageBoxHelper.ShowMessage(@"返回的不是有效的链接地址！" + xmlDoc.GetElementInnerText("PDF_URL"));
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(xmlDoc.GetElementInnerText("error_message"));

                }
            }
        }

        /// <summary>
        /// 获取xml请求字符串
        /// </summary>
        /// <param name="trackingNums"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        private string GetXmlDatas(string[] trackingNums, string[] datas)
        {
            // Builds the request document: a root holding username, password, printcode and one
            // barcode element per tracking number, in input order.
            MemoryStream ms = new MemoryStream();

            XmlWriterSettings settings = new XmlWriterSettings();
            //设置utf-8
            settings.Encoding = new UTF8Encoding(true);
            //设置缩进
            settings.Indent = true;

            //创建writer, 通过using保证创建的Writer对象用完后自动调用Dispose()，还可以用Finally实现
            using (XmlWriter writer = XmlWriter.Create(ms, settings))
            {
                writer.WriteStartElement("root");

                writer.WriteElementString("username", datas[0]);
                writer.WriteElementString("password", datas[1]);
                writer.WriteElementString("printcode", labelSize.SelectedValue.ToString());

                writer.WriteStartElement("barcodes");
                foreach (var p in trackingNums)
                {
                    writer.WriteElementString("barcode", p);
                }
                writer.WriteEndElement();

                writer.WriteEndElement();

            }

            // Read after the using block so the writer has flushed everything into the stream. The
            // UTF-8 encoder with BOM puts a U+FEFF character before the markup, and the substring
            // from the first '<' drops it.
            string strRes = Encoding.UTF8.GetString(ms.ToArray());
            /*如果请求时字符串开始有些 乱码，如，总是返回 Invalid XML data，就将他去掉。。。从第一次出现“<”字符开始截取即可 */
            return strRes.Substring(strRes.IndexOf('<'));
        }
        private static readonly IEnumerable<KeyValuePair<string, int>> PrintType = new KeyValuePair<string, int>[]{
            new KeyValuePair<string,int>("A4",1),
            new KeyValuePair<string,int>("4x4",2),
        };
    }
}
