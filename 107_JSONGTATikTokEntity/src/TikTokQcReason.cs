namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// Why the platform's review failed a product.
    /// </summary>
    public class TikTokQcReason
    {
        public string Reason { get; set; }

        public string[] SubReasons { get; set; }
    }
}
