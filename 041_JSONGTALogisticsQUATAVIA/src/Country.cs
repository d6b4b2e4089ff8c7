/*
 * Builds a small XML request carrying a username and password, and turns an XML country reply into
 * a list of Country objects with Chinese and English names. GetCountrysByJson checks the two
 * credentials and calls GetXmlData to serialize them. When it holds a reply string, it loads it
 * and walks the children of its root node. The first child is skipped as a header, the second must
 * report status 0 or an UnlicensedException carries the error_message text, and each later node
 * becomes one Country.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using JSON.GTA.Utilities;
using System.IO;
using System.Text;
using JSON.GTA.ControlLibrary;
using System.Net;
using System.Linq;
namespace JSON.GTA.Logistics.QUATAVIA
{
    public class Country
    {
        public string CnName { get; set; }
        public string EnName { get; set; }
        /// <summary>
        /// 根据返回的XML获取国家信息
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public List<Country> GetCountrysByJson(string[] datas)
        {
            // A null array, fewer than two entries, or a blank username or password skips all work
            // and falls to the null return at the end.
            if (datas != null && datas.Length >= 2 && !string.IsNullOrWhiteSpace(datas[0]) && !string.IsNullOrWhiteSpace(datas[1]))
            {
                using (WebClient client = new WebClient())
                {
                    string xmlStr = GetXmlData(datas);

                    string returnJson = null;

                    if (returnJson != null)
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // Clearing the resolver stops LoadXml from fetching any external DTD or
                        // entity that the reply refers to.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(returnJson);
                        XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("root").ChildNodes;

                        List<Country> list = new List<Country>();
                        Country country = null;

                        //节点0为head节点
                        for (int i = 0; i < xmlNodeList.Count; i++)
                        {
                            if (i == 0) continue;
                            if (i == 1)
                            {
                                if (string.Compare(xmlDoc.GetElementInnerText("status"), "0") != 0)
                                {
                                    throw new UnlicensedException(xmlDoc.GetElementInnerText("error_message"));
                                }
                                continue;
                            }
                            else
                            {
                                // Example: a root holding a header, a status node and three
                                // country nodes yields a list of three, with CnName from the
                                // country_cn attribute and EnName from the node's text.
                                country = new Country();
                                country.CnName = xmlNodeList[i].GetAttributeValue("country_cn");
                                country.EnName = xmlNodeList[i].InnerText;
                                list.Add(country);
                            }
                        }
                        return list;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 构造请求获取国家信息XML对象
        /// </summary>
        /// <param name="datas">datas[0]:用户名 datas[1]:密码</param>
        /// <returns></returns>
        private string GetXmlData(string[] datas)
        {
            MemoryStream stream = new MemoryStream();
            XmlWriterSettings XmlWriterSet = new XmlWriterSettings();
            // Passing true makes the writer emit a UTF-8 byte order mark, which is why the result
            // is trimmed at the end.
            XmlWriterSet.Encoding = new UTF8Encoding(true);
            XmlWriterSet.Indent = true;

            using (XmlWriter xmlWriter = XmlWriter.Create(stream, XmlWriterSet))
            {
                xmlWriter.WriteStartElement("root");
                xmlWriter.WriteElementString("username", datas[0]);
                xmlWriter.WriteElementString("password", datas[1]);
                xmlWriter.WriteEndElement();
            }

            // The stream is read only after the using block, because disposing the writer flushes
            // its buffered output into the stream.
            string xmlStr = Encoding.UTF8.GetString(stream.ToArray());

            // GetString keeps the byte order mark as a leading U+FEFF character; cutting at the
            // first '<' drops it, so the string starts with markup.
            return xmlStr.Substring(xmlStr.IndexOf('<'));
        }
    }

}
