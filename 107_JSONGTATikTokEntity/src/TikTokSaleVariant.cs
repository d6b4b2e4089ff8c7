namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A sales attribute (e.g. colour) with the values the SKUs use.
    /// </summary>
    public class TikTokSaleVariant
    {
        public string Id { get; set; }

        public string Name { get; set; }

        private TikTokSaleVariantValue[] _values;

        /// <summary>
        /// The attribute's values; a new list raises ValueChanged.
        /// </summary>
        public TikTokSaleVariantValue[] Values
        {
            get { return _values; }
            set
            {
                _values = value;
                ValueChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public event System.EventHandler ValueChanged;

        public bool HasImg { get; set; }
    }
}
