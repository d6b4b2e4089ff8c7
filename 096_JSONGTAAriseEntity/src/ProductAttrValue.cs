/*
 * One selectable value of a product attribute, made up of an id, its text and a flag for custom
 * values. Each property raises a change notice only when the new value differs from the old one.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    public class ProductAttrValue : NotifyPropertyBase
    {
        private long _id;
        private string _value;
        /// <summary>
        /// The input-capable multi-choice and SKU attributes set this for saved values that match
        /// no child. Such values keep the default Id of 0.
        /// </summary>
        private bool _isCustom;
        /// <summary>
        /// Id
        /// </summary>
        public long Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// 是自定义属性值
        /// </summary>
        public bool IsCustom
        {
            get { return _isCustom; }
            set
            {
                if (_isCustom != value)
                {
                    _isCustom = value;
                    OnPropertyChanged("IsCustom");
                }
            }
        }

        /// <summary>
        /// Shows the text, so lists of values display it directly. It returns null when no text has
        /// been set.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
}
