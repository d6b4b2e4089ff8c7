namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// What a category allows or requires of its products.
    /// </summary>
    public class TikTokCategoryRule
    {
        public bool IsSizeChartMandatory { get; set; }

        public bool SupportCod { get; set; }

        public bool SupportIdentifierCodeExemption { get; set; }

        public bool SupportSizeChart { get; set; }

        public TikTokProductCertifications[] ProductCertifications { get; set; }
    }
}
