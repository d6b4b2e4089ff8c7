namespace JSON.GTA.Entity
{
    /// <summary>
    /// A saved Excel export template (ExcelTemplates/Product/&lt;Name&gt;.xml) listed in the
    /// "export by template" menu; the menu shows and hands back its Name.
    /// </summary>
    public class ExcelTemplateInfo
    {
        public ExcelTemplateInfo(string name, int shopType, string updateTime = null)
        {
            Name = name;
            ShopType = shopType;
            UpdateTime = updateTime;
        }

        public string Name { get; set; }

        public int ShopType { get; set; }

        /// <summary>Last write time of the template file, as text.</summary>
        public string UpdateTime { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
