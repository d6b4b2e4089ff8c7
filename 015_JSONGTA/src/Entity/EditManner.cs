/*
 * Holds one text-edit rule, made of a mode plus an old and a new string, and applies it through
 * Converter. Converter switches on ModifyWay and returns the input unchanged whenever the values
 * that mode needs are blank. Each setter raises PropertyChanged with its property's name only when
 * the value really changes.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace JSON.GTA.Entity
{
    /// <summary>
    ///     修改方式
    /// </summary>
    public class EditManner : INotifyPropertyChanged
    {
        /// <summary>
        ///     PropertyChanged 事件的属性更改通知处理程序。
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>属性更改事件</summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // The explicit accessors store subscriptions in a plain delegate field, which is what
            // allows NonSerialized to be applied to the handlers.
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }

        /// <summary>
        ///     引发 PropertyChanged 事件。
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call makes raising the event a no-op when nobody has
            // subscribed.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 修改方式
        /// </summary>
        private ShopeeModifyWayEnum _modifyWay = ShopeeModifyWayEnum.Replace;

        /// <summary>修改方式</summary>
        public ShopeeModifyWayEnum ModifyWay
        {
            get => _modifyWay;
            set
            {
                if (_modifyWay != value)
                {
                    _modifyWay = value;
                    OnPropertyChanged("ModifyWay");
                }
            }
        }


        /// <summary>
        /// 旧字符
        /// </summary>
        private string _oldText;

        /// <summary>旧字符</summary>
        public string OldText
        {
            get => _oldText;
            set
            {
                if (_oldText != value)
                {
                    _oldText = value;
                    OnPropertyChanged("OldText");
                }
            }
        }

        /// <summary>
        /// 新字符
        /// </summary>
        private string _newText;

        /// <summary>新字符</summary>
        public string NewText
        {
            get => _newText;
            set
            {
                if (_newText != value)
                {
                    _newText = value;
                    OnPropertyChanged("NewText");
                }
            }
        }

        private static string OutPutMatch(Match match)
        {
            // Uppercases the first character of the match and keeps the rest. The lookarounds keep
            // whitespace out of the match, so TrimStart strips nothing, and the + quantifier
            // guarantees a character for Substring(0, 1).
            return match.Value.TrimStart().Substring(0, 1).ToUpper() + match.Value.TrimStart().Remove(0, 1);
        }
        /// <summary>
        /// 转字符
        /// </summary>
        /// <param name="text">字符</param> 
        public string Converter(string text)
        {
          
            // Every case either returns early or breaks to the final return of the input. An
            // unlisted mode, or a blank NewText or OldText, therefore leaves the text as it came
            // in.
            switch (ModifyWay)
            {
                //前面添词

                case ShopeeModifyWayEnum.FrontAdd:
                    if (!string.IsNullOrWhiteSpace(NewText))
                    {
                        // Only NewText is checked, so a null text concatenates as empty and
                        // NewText alone is returned. For example, NewText "Hot " with text "sale"
                        // gives "Hot sale". A whitespace-only NewText is never added.
                        return NewText + text;                   
                    }
                    break;
                //后面添词

                case ShopeeModifyWayEnum.BehindAdd:
                    if (!string.IsNullOrWhiteSpace(NewText))
                    {
                        return text + NewText;                   
                    }
                    break;
                //替换
                case ShopeeModifyWayEnum.Replace:
                    if (!string.IsNullOrWhiteSpace(text)&&!string.IsNullOrWhiteSpace(OldText)&&!string.IsNullOrWhiteSpace(NewText))
                    {
                        // String.Replace is ordinal and replaces every occurrence, so "a-b-c" with
                        // OldText "-" and NewText "+" becomes "a+b+c". Both strings must be
                        // non-blank, so this mode can neither delete text nor target a lone space.
                        return text.Replace(OldText, NewText);                   
                    }
                    break;
                //首字母大写

                case ShopeeModifyWayEnum.FirstCapital:
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // Leading whitespace is dropped and only the first remaining character is
                        // uppercased, so "  hello world" becomes "Hello world".
                        return text.TrimStart().Substring(0, 1).ToUpper() + text.TrimStart().Remove(0, 1);
                    }
                    break;

                case ShopeeModifyWayEnum.CapitalizeTheFirstLetter:
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // Matches whole whitespace-delimited words made only of lowercase ASCII
                        // letters and digits. A lone word with no whitespace, or a word with
                        // capitals or punctuation, is left alone. For example, "hello big-world"
                        // becomes "Hello big-world", and "hello" stays as it is.
                        Regex reg = new Regex(@"(?<=[\s])([a-z0-9]+)(?=[\s])|^([a-z0-9]+)(?=[\s])|(?<=[\s])([a-z0-9]+)$");
                        return reg.Replace(text, OutPutMatch);
                    }
                    break;
                //全部大写

                case ShopeeModifyWayEnum.AllCaps:
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        // ToUpper and ToLower use the current culture, so results can vary with
                        // the machine's locale.
                        return text.ToUpper();                
                    }
                    break;
                //全部小写

                case ShopeeModifyWayEnum.AllLowercase:
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        return text.ToLower();                 
                    }
                    break;
            }

            return text;
        }
    }
}
