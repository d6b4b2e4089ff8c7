/*
 * Holds the font size, weight, alignment and color of one text block in a product detail module.
 * It is serialized with Newtonsoft.Json under lower-case names, and each setter raises
 * PropertyChanged only when the value actually changes. TemplateText keeps one instance for its
 * title and one for its body, and reads these values when it builds HTML. Clone gives a separate
 * copy, so editing one template's style does not reach another.
 */
using GTA.AliTranslate.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;

namespace JSON.GTA.DetailsTemplate
{
    /// <summary>
    /// 模块字体，颜色，对齐方式
    /// </summary>
    public class ProdocutDetailNewStyle : INotifyPropertyChanged
    {
        /// <summary>
        /// Marked NonSerialized so serializers that honour that attribute skip the subscribed
        /// listeners.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises the event only when at least one listener is attached; every setter below calls
        /// it with its own property name after storing the new value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #region 属性

        private FontSizeType? _fontSize = FontSizeType.px12;

        /// <summary>
        /// 字体
        /// </summary>
        [JsonProperty(PropertyName = "fontSize")]
        public FontSizeType? FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    OnPropertyChanged("FontSize");
                }
            }
        }

        /// <summary>
        /// FontWeight and Align go to JSON as enum names through StringEnumConverter, while
        /// FontSize, which has no such converter, goes as its numeric value.
        /// </summary>
        private FontWeightType? _fontWeight = FontWeightType.normal;

        /// <summary>
        /// 文本加粗
        /// </summary>
        [JsonProperty(PropertyName = "fontWeight")]
        [JsonConverter(typeof(StringEnumConverter))]
        public FontWeightType? FontWeight
        {
            get { return _fontWeight; }
            set
            {
                if (_fontWeight != value)
                {
                    _fontWeight = value;
                    OnPropertyChanged("FontWeight");
                }
            }
        }

        private AlignType? _align = AlignType.left;

        /// <summary>
        /// 对齐方式
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "align")]
        public AlignType? Align
        {
            get { return _align; }
            set
            {
                if (_align != value)
                {
                    _align = value;
                    OnPropertyChanged("Align");
                }
            }
        }

        private string _color = "#000000";

        /// <summary>
        /// 颜色
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        public string Color
        {
            get
            {
                // A 9-character value is returned with "#FF" replaced by "#", so "#FF336699" reads
                // as "#336699"; shorter values such as the default "#000000" come back as stored.
                if (_color.Length == 9)
                {
                    return _color.Replace("#FF", "#");
                }
                return _color;
            }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public ProdocutDetailNewStyle Clone()
        {
            // Values are copied through the public getters, so a stored 9-character "#FF..." color
            // reaches the copy in its 7-character form; the copy starts with no listeners.
            return new ProdocutDetailNewStyle
            {
                FontSize = this.FontSize,
                Align = this.Align,
                Color = this.Color,
                FontWeight = this.FontWeight
            };
        }

        #endregion
    }
}
