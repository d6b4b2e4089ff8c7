/*
 * Base shape for XML replies, with an extension that fills the shared status fields from an
 * XmlDocument.
 */
using System.Xml;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel
{
    public class ExtensionRes
    {
        public string timestamp { get; set; }
        public int status { get; set; }
        public string error_message { get; set; }
        public string ResponseBody { get; set; }
    }
    public static class XmlDocumentExtension
    {
        public static T CreateExtensionResponse<T>(this XmlDocument document) where T : ExtensionRes, new()
        {
            // Reads the first status, error_message and timestamp nodes anywhere in the document;
            // a missing status becomes -1, and subtype fields stay unset.
            var res = new T()
            {
                status= int.Parse(document.SelectSingleNode($"//status")?.InnerText ?? "-1"),
                error_message= document.SelectSingleNode($"//error_message")?.InnerText,
                timestamp= document.SelectSingleNode($"//timestamp")?.InnerText,
                ResponseBody =document.InnerXml
            };
            return res;
        }
    }
}
