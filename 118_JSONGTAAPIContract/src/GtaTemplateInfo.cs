namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A template kept on the account server: its kind, name and content (JSON text).
    /// </summary>
    public class GtaTemplateInfo
    {
        public int Id { get; set; }

        public long MemberId { get; set; }

        public string Name { get; set; }

        public ShopType ShopType { get; set; }

        public TemplateType TemType { get; set; }

        public string TemContext { get; set; }
    }
}
