using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 属性的一个可选值；IsCustom 为用户自己输入的值
    /// </summary>
    public class ProductAttrValue : NotifyPropertyBase
    {
        public ProductAttrValue(string value, bool isCustom)
        {
            Value = value;
            IsCustom = isCustom;
        }

        public string Value { get; }

        public bool IsCustom { get; }

        private bool _isVisibility;
        /// <summary>
        /// 行内两个图片按钮中显示的一个
        /// </summary>
        public bool IsVisibility
        {
            get { return _isVisibility; }
            set
            {
                _isVisibility = value;
                OnPropertyChanged("IsVisibility");
            }
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
