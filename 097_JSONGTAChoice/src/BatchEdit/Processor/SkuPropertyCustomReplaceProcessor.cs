/*
 * Applies a find-and-replace to the custom attribute value text of every SKU property in a list.
 * Info supplies the search text, the replacement and the matching options. Info raises change
 * notifications, requires a search text, describes itself for display and round-trips its four
 * settings through JSON, using keys equal to the property names.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 处理器：查找替换（自定义SKU属性）。
    /// </summary>
    class SkupropertyCustomReplaceProcessor : ProcessorBase<List<AliProductSkuProperty>, Info>
    {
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
            // A fresh Info starts with IgnoreCase true, FullWord false, and no find or replace
            // text.
            return new Info();
        }
        protected override List<AliProductSkuProperty> Process(List<AliProductSkuProperty> value, Info argument)
        {
            // The list is processed only when value.IsEmptyAndGreaterThanZero() holds; otherwise
            // it is returned unchanged.
            if (value.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in value)
                {
                    // Each item's CustomAttrValue is replaced in place, so the returned list is
                    // the same list object as the input.
                    item.CustomAttrValue = StringUtility.Replace(
                        item.CustomAttrValue,
                        argument.FindText,
                        argument.ReplaceText,
                        argument.IgnoreCase,
                        argument.FullWord);
                }
            }
            return value;
        }
    }

    class Info : ProcessorConvert, IDataErrorInfo
    {
        string _findText;
        /// <summary>
        /// This constant is shared by the change notification, the indexer check, Error and the
        /// JSON key, which keeps the four in step.
        /// </summary>
        private const string FindTextColumnName = "FindText";
        public string FindText
        {
            get { return _findText; }
            set
            {
                if (_findText != value)
                {
                    _findText = value;
                    this.OnPropertyChanged(FindTextColumnName);
                    // A FindText change also notifies Describe.
                    this.OnPropertyChanged("Describe");
                }
            }
        }

        string _replaceText;
        public string ReplaceText
        {
            get { return _replaceText; }
            set
            {
                if (_replaceText != value)
                {
                    _replaceText = value;
                    this.OnPropertyChanged("ReplaceText");
                }
            }
        }

        /// <summary>
        /// Case is ignored by default.
        /// </summary>
        bool _ignoreCase = true;
        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set
            {
                if (_ignoreCase != value)
                {
                    _ignoreCase = value;
                    this.OnPropertyChanged("IgnoreCase");
                }
            }
        }

        bool _fullWord;
        /// <summary>
        /// 全词匹配。
        /// </summary>
        public bool FullWord
        {
            get { return _fullWord; }
            set
            {
                if (_fullWord != value)
                {
                    _fullWord = value;
                    this.OnPropertyChanged("FullWord");
                }
            }
        }

        #region Implement IDataErrorInfo.
        /// <summary>
        /// 获取正在更改的对象的错误消息。
        /// 获取对象的错误消息。
        /// </summary>
        public string Error
        {
            // Only FindText is validated, so Error is either that single message or empty.
            get { return this[FindTextColumnName]; }
        }
        /// <summary>
        /// 返回指定属性名的错误信息。
        /// 获取指定属性或集合的错误信息。
        /// </summary>
        /// <param name="columnName">属性名。</param>
        public string this[string columnName]
        {
            get 
            {
                if (columnName == FindTextColumnName)
                {
                    // IsNullOrEmpty lets a search text made only of spaces pass, unlike the
                    // whitespace check applied to SkuCustomVal in
                    // ProductSkuPropertyCustomAttributeArgument.
                    if (string.IsNullOrEmpty(this.FindText))
                    {
                        return "请输入内容。";
                    }
                }
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// <see cref="Info"/>属性的描述。
        /// 返回对象的描述。
        /// </summary>
        public override string ToString()
        {
            string info;
            // A null or empty replacement is described as 空. The ignore-case phrase is added only
            // when IgnoreCase is true, and FullWord never appears in the description.
            if (string.IsNullOrEmpty(this.ReplaceText))
            {
                info = string.Format("“{0}”；替换的内容：空", this.FindText);
            }
            else
            {
                info = string.Format("“{0}”；替换的内容：“{1}”", this.FindText, this.ReplaceText);
            }
            if (this.IgnoreCase)
            {
                info += "并忽略大小写。";
            }
            return info;
        }

        /// <summary>
        /// 将对象序列化为指定的字符串。
        /// </summary>
        /// <returns>返回字符串。</returns>
        public override string SerializeObject()
        {
            // The member names become the JSON keys that DeserializeObject reads back.
            var info = new
            {
                this.FindText,
                this.ReplaceText,
                this.IgnoreCase,
                this.FullWord
            };
            return base.SerializeObject(info);
        }

        /// <summary>
        /// 将字符串反序列化为对象。
        /// </summary>
        /// <param name="Data">字符串。</param>
        public override void DeserializeObject(string Data)
        {
            // Each value is assigned through its setter, so change notifications are raised for
            // the values that change.
            var json = JObject.Parse(Data);
            this.FindText = json.Value<string>(FindTextColumnName);
            this.ReplaceText = json.Value<string>("ReplaceText");
            this.IgnoreCase = json.Value<bool>("IgnoreCase");
            this.FullWord = json.Value<bool>("FullWord");
        }
    }
}
