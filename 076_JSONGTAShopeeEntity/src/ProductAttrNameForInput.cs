/*
 * Holds free-text input for a text-field attribute, validates it according to AttributeType, and
 * converts it to and from ShopeeAttribute records. Value is the central state: it is trimmed on
 * assignment, checked by the indexer, and written out by GetProperties together with
 * SelectedItemUnit and any validation message. For date attributes, SelectedDateTime and Value
 * mirror each other through a string of whole seconds since the Unix epoch. SetProperties restores
 * both from a saved record.
 */
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 文本输入框格式的属性
    /// </summary>
    public class ProductAttrNameForInput : ProductAttrName, IDataErrorInfo
    {
        private string _value;
        private string _SelectedItemUnit;
        private DateTime? _selectedDateTime;


        /// <summary>
        /// 初始化 <see cref="ProductAttrNameForInput"/> 类的新实例
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="name">NameKey</param>
        /// <param name="attrType">属性的类型</param>
        public ProductAttrNameForInput(long id, string name, bool isRequired, AttributeType attrType) : base(id, name, isRequired)
        {
            this.AttributeType = attrType;
        }

        /// <summary>
        /// 指示显示框的输入类型
        /// </summary>
        public override AttributeInputType InputType => AttributeInputType.TEXT_FILED;

        /// <summary>
        /// Turns a seconds string into local time by appending seven zeros, which multiplies by the
        /// 10,000,000 ticks in a second. For example, "60" becomes 600,000,000 ticks, one minute
        /// after the UTC epoch, which is then shifted to local time. Text that long.Parse rejects
        /// throws here, and SetProperties catches that.
        /// </summary>
        private DateTime StampToDateTime(string timeStamp)
        {
            DateTime dateTimeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            var ticks = long.Parse(timeStamp + "0000000");
            var toNow = new TimeSpan(ticks);
            return dateTimeStart.Add(toNow).ToLocalTime();
        }

        /// <summary>
        /// Reverses StampToDateTime: it converts the time to UTC, takes whole seconds since the
        /// epoch (the int cast drops any fraction) and returns them as text.
        /// </summary>
        private string GetTimeStamp(DateTime time)
        {
            DateTime dateTimeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            var stamp = (int)(time.ToUniversalTime() - dateTimeStart).TotalSeconds;
            return stamp.ToString();
        }


        /// <summary>
        /// 控件输入框中可以输入的类型 
        /// </summary>
        public AttributeType AttributeType { get; private set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public virtual string Value
        {
            get => _value;
            set
            {
                // The untrimmed input is compared with the trimmed stored value. So assigning " 5
                // " when "5" is stored stores "5" again and raises both notifications once more.
                if (_value != value)
                {
                    _value = value?.Trim();
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        /// <summary>
        /// 属性值的单位
        /// </summary>
        public string SelectedItemUnit
        {
            get => _SelectedItemUnit;
            set
            {
                if (_SelectedItemUnit != value)
                {
                    _SelectedItemUnit = value;
                    OnPropertyChanged("SelectedItemUnit");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        public DateTime? SelectedDateTime
        {
            get => _selectedDateTime;
            set
            {
                // Setting null stores the null and clears Value, but raises no notification for
                // SelectedDateTime. A non-null date rewrites Value as a timestamp string.
                if (_selectedDateTime != value)
                {
                    _selectedDateTime = value;
                    if (SelectedDateTime != null)
                    {
                        this.OnPropertyChanged("SelectedDateTime");
                        // The timestamp goes through the Value setter, so it is trimmed and raises
                        // Value's own notifications as well.
                        Value = GetTimeStamp(SelectedDateTime ?? DateTime.Now);
                    }
                    else
                    {
                        Value = null;
                    }

                }
            }
        }






        public string Error => this["Value"];

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    // An empty Value is an error only when IsRequired. A non-empty Value gets the
                    // type check first, so a long non-numeric entry reports the number message
                    // rather than the length message.
                    if (string.IsNullOrEmpty(Value))
                    {
                        if (IsRequired)
                            return "请输入值";
                    }
                    else
                    {
                        switch (this.AttributeType)
                        {
                            // An attribute of type unknown or INT_TYPE is held to the integer pattern.
                            // FLOAT_TYPE accepts decimals. Any other type gets only the
                            // 40-character limit.
                            case AttributeType.unknown:
                            case AttributeType.INT_TYPE:
                                if (!RegexHelper.IsMatch(RegexKinds.IsNum, this.Value))
                                    return "请输入数字";
                                break;
                            case AttributeType.FLOAT_TYPE:
                                if (!RegexHelper.IsMatch(RegexKinds.IsFloatNum, this.Value))
                                    return "请输入数字";
                                break;
                        }
                        // This limit applies to every type after the type check. For example, a
                        // 41-character value fails even if it matches its pattern.
                        if (this.Value.Length > 40)
                            return "属性值长度不能超过40字符";
                    }
                }
                return string.Empty;
            }
        }

        public override IEnumerable<ShopeeAttribute> GetProperties()
        {

            // With no value, the result comes from the base class instead of an attribute built
            // here.
            if (string.IsNullOrEmpty(this.Value))
                return base.GetProperties();


            var array = new ShopeeAttribute[]
            {
                   new ShopeeAttribute
                   {
                       // The record holds only the text and unit, with no value id. Its Error
                       // field is Name followed by the validation message when Value fails
                       // validation, and null otherwise.
                       AttrId = Id,
                       SelectValues =  new System.Collections.ObjectModel.ReadOnlyCollection<ShopeeAttributeValue>(new List<ShopeeAttributeValue>()
                       {
                           new ShopeeAttributeValue()
                           {
                               AttrValue = this.Value,
                               ValueUnit = this.SelectedItemUnit,
                           }
                       }),
                       Error = string.IsNullOrEmpty(this.Error) ? null : this.Name + this.Error,
                   }
            };


            return array;
        }

        public override void SetProperties(IEnumerable<ShopeeAttribute> properties)
        {
            // Value is cleared first, so a missing or empty saved value leaves the field empty.
            // SelectedItemUnit and SelectedDateTime are not reset in that case.
            this.Value = null;
            var value = properties.FirstOrDefault(p => p.AttrId == Id);
            // Only the first value of the first saved attribute with this Id is used.
            var savedValue = value?.SelectValues?.FirstOrDefault()?.AttrValue;
            if (!string.IsNullOrEmpty(savedValue))
            {
                this.Value = savedValue;
                this.SelectedItemUnit = value.SelectValues.FirstOrDefault().ValueUnit;

                // For dates, the saved seconds string becomes SelectedDateTime, whose setter
                // writes the timestamp back into Value. For example, a saved "60" round-trips to
                // "60". Text that cannot be converted leaves Value as saved and SelectedDateTime
                // unchanged.
                if (this.AttributeType == AttributeType.DATE_TYPE)
                {
                    try
                    {
                        this.SelectedDateTime = StampToDateTime(Value);
                    }
                    catch
                    {
                    }
                    
                }
            }


            
        }
    }
}
