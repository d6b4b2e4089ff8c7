#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using JSON.GTA.ComponentModel;

#endregion

namespace JSON.GTA.Shopee.Entity {
    public class ShopeeVariationAttr : INotifyPropertyChanged, IDataErrorInfo, ITranslate {
        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        #region Fields

        private string _name;

        private ReadOnlyCollection<VariationValue> _values;

        #endregion

        #region Properties

        /// <summary>
        ///     属性名
        /// </summary>
        [TranslateAble]
        public string Name {
            get {
                return _name?.Trim();
            }
            set {
                // The comparison uses the untrimmed input, so re-assigning the same name with
                // extra spaces still notifies while the stored text stays unchanged.
                if(_name != value) {
                    _name = value;
                    _name = _name?.Trim();
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        ///     属性值
        /// </summary>
        [TranslateAble]
        public ReadOnlyCollection<VariationValue> Values {
            get {
                return _values;
            }
            set {
                // Reference comparison: only assigning a different collection instance raises
                // Values.
                if(!ReferenceEquals(_values, value)) {
                    _values = value;
                    OnPropertyChanged("Values");
                }
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string this[string columnName] {
            get {
                switch(columnName) {
                    case "Values":
                        // A null list passes; otherwise a single blank or whitespace-only option
                        // value is enough to fail.
                        if(Values != null && Values.Count(t => string.IsNullOrWhiteSpace(t.Value)) > 0)
                            return "商品规格选项的值不能为空!";
                        break;
                    case "Name":
                        // This check must run first, because SubjectLength passes the name to
                        // Regex.IsMatch, which throws ArgumentNullException on null.
                        if(string.IsNullOrWhiteSpace(Name))
                            return "商品规格名称不能为空！";
                        // The limit is 14 in weighted length: 9 CJK characters give ceil(12.87) =
                        // 13 and pass, while 10 give ceil(14.3) = 15 and fail. For Latin text, 14
                        // letters pass and 15 fail.
                        if(SubjectLength(Name) > 14) {
                            return "商品规格名称长度不能超过14";
                        }

                        break;
                }

                return string.Empty;
            }
        }

        /// <summary>
        ///     计算字符长度 汉字按1.43长度计(向上取整) 非汉字1长度
        /// </summary>
        /// <param name="word">待计算的字符</param>
        /// <returns>总长度</returns>
        public static int SubjectLength(string word) {
            // A new Regex is built on each call. The first IsMatch over the whole word decides
            // between the per-character pass and the plain Length shortcut.
            var regexcn = new System.Text.RegularExpressions.Regex(@"[\u4e00-\u9fa5]");
            var sbcn = new System.Text.StringBuilder();
            var sben = new System.Text.StringBuilder();
            int length = 0;
            if(regexcn.IsMatch(word))
            {
                // Counts matching and non-matching characters separately; the result uses only the
                // two builders' lengths.
                for(int j = 0;j < word.Length;j++)
                {
                    if(!regexcn.IsMatch(word[j].ToString())) //进行中文和英文分离
                    {
                        sben.Append(word[j]); //英文
                    }
                    else {
                        sbcn.Append(word[j]); //中文
                    }
                }
                // Example: two CJK characters followed by 'XL' give 2 + ceil(2.86) = 2 + 3 = 5.
                // Length counts UTF-16 units, so a surrogate pair adds 2.
                length = sben.Length + (int)Math.Ceiling(sbcn.Length * 1.43);
            }
            else {
                length = word.Length;
            }

            return length;
        }

        /// <summary>
        /// Checks Values, then Name, through the indexer and joins the non-blank messages with
        /// newlines; an all-valid attribute yields an empty string.
        /// </summary>
        public string Error {
            get {
                return string.Join(Environment.NewLine, new[] {
                                                                  this["Values"], this["Name"]
                                                              }.Where(t => !string.IsNullOrWhiteSpace(t)));
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged {
            add {
                _propertyChanged += value;
            }
            remove {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName) {
            var handler = _propertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    /// <summary>
    /// One option of a variation attribute: its trimmed text, the previous text, selection state
    /// and a custom image.
    /// </summary>
    public class VariationValue : INotifyPropertyChanged, IDataErrorInfo, ITranslate {
        #region Constructors

        [NonSerialized] private PropertyChangedEventHandler _propertyChanged;

        private string _value;
        private bool _isSelect;
        private string _selectText = string.Empty;
        private ShopeeProImage _customImage;

        /// <summary>
        /// In a new instance the field is always null, so the check always passes and every
        /// VariationValue starts with a ShopeeProImage built from an empty string. No handler can
        /// be attached yet, so the notification reaches no one.
        /// </summary>
        public VariationValue() {
            if(CustomImage == null)
                CustomImage = new ShopeeProImage("");
        }

        #endregion

        #region Properties

        [TranslateAble]
        public string Value {
            get {
                return _value?.Trim();
            }
            set {
                if(_value != value) {
                    // OldValue captures the trimmed previous text before the overwrite: 'Red' then
                    // ' Blue ' leaves OldValue 'Red' and Value 'Blue'. The first assignment leaves
                    // OldValue null.
                    OldValue = _value?.Trim();
                    _value = value;
                    _value = _value?.Trim();
                    OnPropertyChanged("Value");
                }
            }
        }

        public string OldValue { get; private set; }

        public string[] MatchValues { get; set; }

        public string SelectText {
            get {
                return _selectText;
            }
            set {
                if(_selectText != value) {
                    _selectText = value;
                    OnPropertyChanged("SelectText");
                }
            }
        }

        public bool IsSelect {
            get {
                return _isSelect;
            }
            set {
                if(_isSelect != value) {
                    _isSelect = value;
                    OnPropertyChanged("IsSelect");
                }
            }
        }

        public ShopeeProImage CustomImage {
            get {
                return _customImage;
            }
            set {
                if(!ReferenceEquals(_customImage, value)) {
                    _customImage = value;
                    OnPropertyChanged("CustomImage");
                }
            }
        }

        #endregion

        #region IDataErrorInfo Members

        public string Error {
            get {
                return string.Join(Environment.NewLine, new[] {
                                                                  this["Value"]
                                                              }.Where(t => !string.IsNullOrWhiteSpace(t)));
            }
        }

        public string this[string columnName] {
            get {
                if(columnName == "Value") {
                    // Blank text is rejected before SubjectLength runs, so that helper never
                    // receives null here.
                    if(string.IsNullOrWhiteSpace(Value)) {
                        return "商品规格选项不能为空！";
                    }
                    // The limit is 30 in weighted length: 20 CJK characters give ceil(28.6) = 29
                    // and pass, while 21 give ceil(30.03) = 31 and fail.
                    if(SubjectLength(Value) > 30) {
                        return "商品规格长度不能超过30个字符";
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        ///     计算字符长度 汉字按1.43长度计(向上取整) 非汉字1长度
        /// </summary>
        /// <param name="word">待计算的字符</param>
        /// <returns>总长度</returns>
        public static int SubjectLength(string word) {
            // Same algorithm as ShopeeVariationAttr.SubjectLength; the weighted lengths used by
            // the two classes' limits agree only while both copies stay identical.
            var regexCn = new System.Text.RegularExpressions.Regex(@"[\u4e00-\u9fa5]");
            var sbCn = new System.Text.StringBuilder();
            var sbEn = new System.Text.StringBuilder();
            var length = 0;
            if(regexCn.IsMatch(word))
            {
                for(var j = 0;j < word.Length;j++)
                {
                    if(!regexCn.IsMatch(word[j].ToString())) //进行中文和英文分离
                    {
                        sbEn.Append(word[j]); //英文
                    }
                    else {
                        sbCn.Append(word[j]); //中文
                    }
                }
                length = sbEn.Length + (int)Math.Ceiling(sbCn.Length * 1.43);
            }
            else {
                length = word.Length;
            }

            return length;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged {
            add {
                _propertyChanged += value;
            }
            remove {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName) {
            var handler = _propertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
