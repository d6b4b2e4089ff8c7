using System.Xml;

namespace JSON.GTA.Logistics
{
    public static class XmlDocumentExt
    {
        /// <summary>
        /// The trimmed text of the first element with this tag, or an empty string when there is
        /// none or it is blank.
        /// </summary>
        public static string GetElementInnerText(this XmlDocument document, string tagName)
        {
            var elements = document?.GetElementsByTagName(tagName);
            if (elements != null && elements.Count >= 1 && !string.IsNullOrWhiteSpace(elements[0].InnerText))
            {
                return elements[0].InnerText.Trim();
            }
            return string.Empty;
        }
    }
}
