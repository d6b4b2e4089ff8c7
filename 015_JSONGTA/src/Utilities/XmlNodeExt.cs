using System.Xml;

namespace JSON.GTA.Utilities
{
    public static class XmlNodeExt
    {
        /// <summary>
        /// The attribute's value, or null when the node has no such attribute.
        /// </summary>
        public static string GetAttributeValue(this XmlNode node, string name)
        {
            return node.Attributes?[name]?.Value;
        }
    }
}
