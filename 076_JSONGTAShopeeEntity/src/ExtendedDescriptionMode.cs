namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 扩展描述的一段(文本或图片)
    /// </summary>
    public class ExtendedDescriptionMode
    {
        public DescrFieldType FieldType { get; set; }

        public string Text { get; set; }

        public string ImageUrl { get; set; }
    }
}
