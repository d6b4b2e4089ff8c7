/*
 * Base for text edits whose argument is a search text plus a case flag. The nested Info argument
 * validates itself through IDataErrorInfo, and VerifyArgument reads that result. For templates,
 * Info saves and restores only its two properties as JSON.
 */
using System.ComponentModel;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// A text processor whose argument is a text matched with or without case.
    /// </summary>
    public abstract class TextProcessorByIgnoreCase : TextProcessorBase<TextProcessorByIgnoreCase.Info>
    {
        protected TextProcessorByIgnoreCase(bool isMultiline)
            : base(isMultiline)
        {
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override string VerifyArgument(Info argument)
        {
            // A null argument has no Error to read, so it gets its own message here.
            return argument != null ? argument.Error : "无效的参数";
        }

        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private string _text;
            /// <summary>
            /// Case is ignored by default, so with a fresh argument "abc" matches "ABC".
            /// </summary>
            private bool _ignoreCase = true;

            public string Text
            {
                get { return _text; }
                set
                {
                    if (_text != value)
                    {
                        _text = value;
                        OnPropertyChanged("Text");
                    }
                }
            }

            public bool IgnoreCase
            {
                get { return _ignoreCase; }
                set
                {
                    if (_ignoreCase != value)
                    {
                        _ignoreCase = value;
                        OnPropertyChanged("IgnoreCase");
                    }
                }
            }

            public string Error
            {
                get { return this["Text"]; }
            }

            public string this[string columnName]
            {
                // Only Text is checked: a null or empty Text is an error, and any other column,
                // IgnoreCase included, never is.
                get { return columnName == "Text" && string.IsNullOrEmpty(Text) ? "请输入内容" : string.Empty; }
            }

            public override string ToString()
            {
                return IgnoreCase ? string.Format("“{0}”并忽略大小写", Text) : string.Format("“{0}”", Text);
            }

            public override string SerializeObject()
            {
                // An anonymous object writes just Text and IgnoreCase, so the computed Error
                // property is not saved with the template.
                return SerializeObject(new { Text, IgnoreCase });
            }

            public override void DeserializeObject(string Data)
            {
                var saved = JObject.Parse(Data);
                // A missing Text key restores null, and a missing IgnoreCase key restores false
                // rather than the default true; assigning through the setters raises change events
                // for bound editors.
                Text = saved.Value<string>("Text");
                IgnoreCase = saved.Value<bool>("IgnoreCase");
            }
        }
    }
}
