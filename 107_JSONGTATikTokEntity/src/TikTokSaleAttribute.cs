/*
 * Holds one sale attribute of a SKU: an attribute ID and name, the chosen value's ID and name, and
 * an optional image. Every property except OldValueName raises a change only when its value
 * differs. ToString returns ValueName, so controls that display the object directly show the value
 * name.
 */
namespace JSON.GTA.TikTok.Entity
{
    using JSON.GTA.Entity;

    /// <summary>
    /// 规格
    /// </summary>
    public class TikTokSaleAttribute : NotifyPropertyBase
    {
        /// <summary>
        /// String fields compare by value in their setters, so re-assigning the same text raises no
        /// change. In this class nothing writes OldValueName.
        /// </summary>
        private string _id;
        private string _name;
        private string _valueId;
        private string _valueName;
        private TikTokImageInfo _skuImg;
        /// <summary>
        /// 规格ID
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    this.OnPropertyChanged(nameof(Id));
                }
            }
        }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.OnPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// 规格值ID
        /// </summary>
        public string ValueId
        {
            get { return _valueId; }
            set
            {
                if (_valueId != value)
                {
                    _valueId = value;
                    this.OnPropertyChanged(nameof(ValueId));
                }
            }
        }
        /// <summary>
        /// 旧名称
        /// </summary>
        public string OldValueName { get; set; }

        /// <summary>
        /// 规格值名称
        /// </summary>
        public string ValueName
        {
            get { return _valueName; }
            set
            {
                if (_valueName != value)
                {
                    _valueName = value;
                    this.OnPropertyChanged(nameof(ValueName));
                }
            }
        }

        /// <summary>
        /// 对应sku图片
        /// </summary>
        public TikTokImageInfo SkuImg
        {
            get { return _skuImg; }
            set
            {
                // SkuImg is compared with !=, so whether assigning an equal image raises a change
                // depends on TikTokImageInfo's equality, which is by reference unless that type
                // defines its own.
                if (this._skuImg != value)
                {
                    this._skuImg = value;
                    this.OnPropertyChanged(nameof(SkuImg));
                }
            }
        }
        /// <summary>
        /// Used for display; it returns null when ValueName is unset.
        /// </summary>
        public override string ToString()
        {
            return this.ValueName;
        }
    }
}
