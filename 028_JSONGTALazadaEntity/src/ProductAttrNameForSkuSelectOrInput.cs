/*
 * SKU field that, besides the inherited selection, keeps a typed-in InputValue and a Message
 * string. Both raise only property-change notifications, and neither is read by the inherited
 * GetProperties, so they never reach the emitted attributes.
 */
using System.ComponentModel;

namespace JSON.GTA.Lazada.Entity
{
    public class ProductAttrNameForSkuSelectOrInput : ProductAttrNameForSku, IDataErrorInfo
    {
        public ProductAttrNameForSkuSelectOrInput(string name, string label, bool isRequired) : base(name, label, isRequired, false)
        {
        }

        private string _inputValue;

        public string InputValue
        {
            get { return _inputValue; }
            set
            {
                // No value-changed event here, unlike SelecedItems, so listeners on value changes
                // see no update.
                if (_inputValue != value)
                {
                    _inputValue = value;
                    this.OnPropertyChanged("InputValue");
                }
            }
        }

        private string _message;

        /// <summary>
        /// 消息
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    this.OnPropertyChanged("Message");
                }
            }
        }
    }
}
