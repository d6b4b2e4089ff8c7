namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 变体维度
    /// </summary>
    public class LazadaVariationInfo
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public bool HasImage { get; set; }

        public bool Customize { get; set; }

        public string[] Options { get; set; }
    }
}
