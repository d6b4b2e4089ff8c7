using System.ComponentModel;

namespace JSON.GTA.WatermarkTemplate
{
    /// <summary>
    /// Base of the parts of a promotion-watermark style (logo, discount, price, custom text); the
    /// server's numeric Type picks the part.
    /// </summary>
    public abstract class Marketing_Style : INotifyPropertyChanged
    {
        protected Marketing_Style(Marketing_StyleType type)
        {
            Type = type;
        }

        public Marketing_StyleType Type { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A custom text part (Type 4); the price part lays out its unit and decimals with it too.
    /// </summary>
    public class Marketing_StyleCustom : Marketing_Style
    {
        public Marketing_StyleCustom()
            : base(Marketing_StyleType.Custom)
        {
        }
    }

    /// <summary>
    /// The layout of a promotion-watermark style: background image and its parts.
    /// </summary>
    public class MarketingStyle
    {
        public string BackupImage { get; set; }

        public Marketing_Style Logo { get; set; }

        public Marketing_Style Discount { get; set; }

        public Marketing_Style Price { get; set; }

        public System.Collections.Generic.List<Marketing_Style> Customs { get; set; }
    }

    /// <summary>
    /// A promotion-watermark style as the server lists it.
    /// </summary>
    public class MarketingWatermarkStyle
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Count { get; set; }

        public string ImageUrl { get; set; }

        public MarketingStyle StyleFilePath { get; set; }
    }
}
