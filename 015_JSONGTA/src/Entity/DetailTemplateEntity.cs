namespace JSON.GTA.Entity
{
    /// <summary>
    /// A product-detail template (header and tail wrapped around a captured product's detail), as listed
    /// from Capture\CaptureXml\DetailMoudl.xml; IsEmpty marks the list's "please choose" entry.
    /// </summary>
    public class DetailTemplateEntity
    {
        public string TemplateName { get; set; }

        public string Guid { get; set; }

        public bool IsEmpty { get; set; }
    }
}
