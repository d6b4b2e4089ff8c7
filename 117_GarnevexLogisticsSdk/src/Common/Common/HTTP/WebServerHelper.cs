/*
 * Builds a SOAP envelope and returns it as a string. Its ns1 callService element holds the content
 * string as paramsJson when given, followed by the token, the key and the service name. XmlWriter
 * escapes element text, so content containing < or & is sent entity-encoded.
 */
namespace Garnevex.Logistics.Sdk.Common.Common.HTTP {
    using System;
    using System.IO;
    using System.Xml;

    public class WebServerHelper {
        public static string CreatePostData(string method, string appKey, string accountToken, string content = null) {
            using (StringWriter writer = new StringWriter()) {
                XmlWriter xml = XmlWriter.Create(writer);
                xml.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

                xml.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                xml.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                xml.WriteStartElement("SOAP-ENV", "Body", null);
                xml.WriteStartElement("ns1", "callService", null);
                // paramsJson is left out entirely when content is null, empty or whitespace.
                if (!String.IsNullOrWhiteSpace(content))
                    xml.WriteElementString("paramsJson", content);
                xml.WriteElementString("appToken", accountToken);
                xml.WriteElementString("appKey", appKey);
                xml.WriteElementString("service", method);
                // These three calls close callService, Body and Envelope in that order, before the
                // writer is flushed and read out.
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.WriteEndElement();
                xml.Flush(); xml.Close();
                return writer.ToString();
            }
        }

        public WebServerHelper() {
        }

    }
}
