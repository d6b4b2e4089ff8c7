namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Xml数据类型
    /// </summary>
    public enum XmlDataType
    {
        /// <summary>
        /// Only one XML data kind is defined.
        /// </summary>
        ADButton
    }
}
