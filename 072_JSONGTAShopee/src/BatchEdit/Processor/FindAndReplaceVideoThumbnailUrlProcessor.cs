/*
 * Defines a text batch-edit step that finds and replaces text in a video thumbnail URL, together
 * with its bindable argument. Process hands the value, FindText, ReplaceText and the IgnoreCase
 * and FullWord flags to StringUtility.Replace. The SelectVideo command lets the user pick a video
 * in a dialog and uses that video's thumbnail URL as ReplaceText. Info checks FindText through
 * IDataErrorInfo, builds a display description and saves or restores its four settings as JSON.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    internal class FindAndReplaceVideoThumbnailUrlProcessor : TextProcessorBase<FindAndReplaceVideoThumbnailUrlProcessor.Info>
    {
        public FindAndReplaceVideoThumbnailUrlProcessor(bool isMultiline)
            : base(isMultiline)
        {
            // The command is created once per processor, and its handler writes into whatever
            // Argument is current when it runs.
            SelectVideo = new RelayCommand<string>(SelectVideoExected);
        }

        public override string Title { get { return "查找替换封面图"; } }
        public override string DataTemplateKey { get { return "FindAndReplaceVideoThumbnailUrlProcessor"; } }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override string VerifyArgument(Info argument)
        {
            // A null argument gives a fixed error message. Otherwise the result is Info.Error,
            // which becomes an empty string once FindText has text.
            return argument?.Error ?? "无效的参数";
        }

        protected override string Process(string value, Info argument)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The call is skipped when find and replace text are equal, since the string would
                // come back the same. Null or empty input is returned as is.
                if (argument != null && argument.FindText != argument.ReplaceText)
                {
                    return StringUtility.Replace(value, argument.FindText, argument.ReplaceText, argument.IgnoreCase, argument.FullWord);
                }

            }
            return value;
        }
        /// <summary>
        /// 选择视频
        /// </summary>
        public RelayCommand<string> SelectVideo { get; private set; }
        private void SelectVideoExected(string type)
        {
            CommonWindow window = new CommonWindow();
            var videoManage = new VideoManage(AppContext.CurrentShop, true);
            window.Content = videoManage;
            var result = window.ShowDialog();
            // Only an explicit true result applies the selection. A false or null dialog result
            // clears ReplaceText instead of keeping the earlier text.
            if (result is true)
            {
                VideoInfo model = videoManage.videos;
                Argument.ReplaceText = model.ThumbnailUrl;
            }
            else
            {
                Argument.ReplaceText = null;
            }
        }
        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private string _findText = null;
            private const string FindTextColumnName = "FindText";
            public string FindText
            {
                get { return _findText; }
                set
                {
                    if (_findText != value)
                    {
                        _findText = value;
                        OnPropertyChanged(FindTextColumnName);
                        // Describe is raised as well, so bindings to the description refresh when
                        // the search text changes.
                        OnPropertyChanged("Describe");
                    }
                }
            }

            private string _replaceText = null;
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

            /// <summary>
            /// By default, matching ignores case and whole-word matching is off.
            /// </summary>
            private bool _ignoreCase = true;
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

            private bool _fullWord = false;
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

            public string Error
            {
                get { return this[FindTextColumnName]; }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == FindTextColumnName && string.IsNullOrEmpty(this.FindText))
                    {
                        return "请输入内容";
                    }
                    return string.Empty;
                }
            }

            public override string ToString()
            {
                string describe;
                if (string.IsNullOrEmpty(this.ReplaceText))
                {
                    describe = string.Format("查找的内容：“{0}”；替换的内容：空", this.FindText);
                }
                else
                {
                    describe = string.Format("查找的内容：“{0}”；替换的内容：“{1}”", this.FindText, this.ReplaceText);
                }

                // Only the ignore-case flag is added to the description, and FullWord never
                // appears in it.
                if (this.IgnoreCase)
                {
                    describe = describe + "并忽略大小写";
                }

                return describe;
            }

            public override string SerializeObject()
            {
                return SerializeObject(new { FindText, ReplaceText, IgnoreCase, FullWord });
            }

            public override void DeserializeObject(string Data)
            {
                // Values are assigned through the setters, so each restored value raises
                // PropertyChanged.
                var json = JObject.Parse(Data);
                this.FindText = json.Value<string>(Info.FindTextColumnName);
                this.ReplaceText = json.Value<string>("ReplaceText");
                this.IgnoreCase = json.Value<bool>("IgnoreCase");
                this.FullWord = json.Value<bool>("FullWord");
            }
        }
    }
}
