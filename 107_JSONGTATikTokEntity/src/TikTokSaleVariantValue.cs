/*
 * Holds one editable sale variant value with its optional SKU image, and validates the value name
 * through IDataErrorInfo. Changing ValueName keeps the previous name in OldValue, and assigning a
 * new image calls GetSize on it.
 */
namespace JSON.GTA.TikTok.Entity
{
    #region 命名空间

    using JSON.GTA.Entity;
    using System.ComponentModel;
    #endregion
    /// <summary>
    /// TikTok商品销售属性值
    /// </summary>
    public class TikTokSaleVariantValue : NotifyPropertyBase, IDataErrorInfo
    {
        private string _valueId;
        private string _valueName;
        private TikTokImageInfo _skuImg;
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
        /// 旧值
        /// </summary>
        public string OldValue { get; set; }/// <summary>
        /// 规格值
        /// </summary>
        public string ValueName
        {
            get { return _valueName; }
            set
            {
                if (_valueName != value)
                {
                    // OldValue is captured before the overwrite, and only on a real change. "Red"
                    // to "Blue" leaves OldValue as "Red", the first assignment from null leaves it
                    // null, and re-assigning "Blue" leaves it untouched.
                    this.OldValue = this._valueName;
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
                if (this._skuImg != value)
                {
                    this._skuImg = value;
                    this.OnPropertyChanged(nameof(SkuImg));
                    // Runs after the change event and only on the new image; assigning null skips
                    // the call.
                    this.SkuImg?.GetSize();
                }
            }
        }
        public string Error => this.GetError();

        public string this[string columnName]
        {
            get
            {

                switch (columnName)
                {
                    case "ValueName":
                        // Names longer than 50 characters fail. Other properties have no rule and
                        // return an empty string.
                        if (!this.ValueName.IsEmpty() && this.ValueName.Length > 50) return "规格字符限制为50个";
                        break; 
                }

                return string.Empty;
            }
        }
    }
}
