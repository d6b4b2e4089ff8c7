/*
 * Replaces text through StringUtility.Replace, driven by an Info argument that the editor binds to
 * and that saves itself as JSON. Info raises a change only for a property whose value really
 * changes. Through IDataErrorInfo it checks that a find text is given, and VerifyArgument reports
 * that same check for the processor.
 */
using System.ComponentModel;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.BatchEditBase
{
    /// <summary>
    /// Replaces every occurrence of a text by another.
    /// </summary>
    public class FindAndReplaceTextProcessor : TextProcessorBase<FindAndReplaceTextProcessor.Info>
    {
        public FindAndReplaceTextProcessor(bool isMultlLine)
            : base(isMultlLine)
        {
        }

        public override string Title
        {
            get { return "查找替换"; }
        }

        public override string DataTemplateKey
        {
            get { return "FindAndReplaceTextProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override string VerifyArgument(Info argument)
        {
            // A set Info passes when Error is empty, which is when FindText holds text.
            return argument != null ? argument.Error : "无效的参数";
        }

        protected override string Process(string value, Info argument)
        {
            // An empty value, or a find text equal to its replacement, returns the value as it is,
            // so "a" replaced by "a" never calls the replace.
            if (!string.IsNullOrEmpty(value) && argument != null && argument.FindText != argument.ReplaceText)
                return StringUtility.Replace(value, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);
            return value;
        }

        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private string _findText;
            private string _replaceText;
            /// <summary>
            /// Case is ignored unless the user turns it off.
            /// </summary>
            private bool _ignoreCase = true;
            private bool _fullWord;

            public string FindText
            {
                get { return _findText; }
                set
                {
                    if (_findText != value)
                    {
                        _findText = value;
                        OnPropertyChanged("FindText");
                    }
                }
            }

            public string ReplaceText
            {
                get { return _replaceText; }
                set
                {
                    if (_replaceText != value)
                    {
                        _replaceText = value;
                        OnPropertyChanged("ReplaceText");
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

            public bool FullWord
            {
                get { return _fullWord; }
                set
                {
                    if (_fullWord != value)
                    {
                        _fullWord = value;
                        OnPropertyChanged("FullWord");
                    }
                }
            }

            /// <summary>
            /// Error and the FindText indexer give the same check, so the form's error and the
            /// processor's verification agree.
            /// </summary>
            public string Error
            {
                get { return this["FindText"]; }
            }

            public string this[string columnName]
            {
                // Only FindText can be wrong; every other column reports empty text, meaning no
                // error.
                get { return columnName == "FindText" && string.IsNullOrEmpty(FindText) ? "请输入内容" : string.Empty; }
            }

            public override string ToString()
            {
                // The description names the find and replace texts, shows a missing replacement as
                // empty and adds the ignore-case note; FullWord is not described.
                var describe = string.IsNullOrEmpty(ReplaceText)
                    ? string.Format("查找的内容：“{0}”；替换的内容：空", FindText)
                    : string.Format("查找的内容：“{0}”；替换的内容：“{1}”", FindText, ReplaceText);
                return IgnoreCase ? describe + "并忽略大小写" : describe;
            }

            public override string SerializeObject()
            {
                // All four settings go into the saved data that DeserializeObject reads back.
                return SerializeObject(new { FindText, ReplaceText, IgnoreCase, FullWord });
            }

            public override void DeserializeObject(string Data)
            {
                var saved = JObject.Parse(Data);
                FindText = saved.Value<string>("FindText");
                ReplaceText = saved.Value<string>("ReplaceText");
                IgnoreCase = saved.Value<bool>("IgnoreCase");
                // Data saved without FullWord reads as false, because the nullable read gives null
                // for a missing key.
                FullWord = saved.Value<bool?>("FullWord") ?? false;
            }
        }
    }
}
