/*
 * Holds the input for a batch edit that adds a variation: its category, a name, which of two fixed
 * variation slots it fills, and its option values. Missing fields are reported through
 * IDataErrorInfo, ToString renders a one-line summary, and the state is saved and restored as JSON
 * with the option list nested inside as a JSON string. Unlike the attribute argument, a change of
 * category here loads nothing and only raises a change notification.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JSON.GTA.Shopee.BatchEdit.Model;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 用于批改的添加规格的属性类
    /// </summary>
    public class IncreaseSpecificationsArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// 类目ID
        /// </summary>
        private long? _selectedCategoryId;

        /// <summary>
        /// Option规格选项集
        /// </summary>
        private List<VariationValue> _optionValues;

        /// <summary>
        /// 规格名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 产品属性集
        /// </summary>
        private ProductAttr[] _attributeList;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        public IncreaseSpecificationsArgument(OnlineShop currentShop)
        {
            // The shop is required up front and stays fixed, since CurrentShop has a private
            // setter.
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 类目ID
        /// </summary>
        public long? SelectedCategoryId
        {
            get
            {
                return this._selectedCategoryId;
            }

            set
            {
                // Only a real change raises a notification, so assigning the same id again is
                // silent.
                if (this._selectedCategoryId != value)
                {
                    this._selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");
                }
            }
        }

        /// <summary>
        /// Option规格选项集
        /// </summary>
        public List<VariationValue> OptionValues
        {
            get
            {
                return this._optionValues;
            }
            set
            {
                if (this._optionValues != value)
                {
                    this._optionValues = value;
                    this.OnPropertyChanged("OptionValues");
                }
            }
        }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// 规格类型
        /// </summary>
        private string itemType;

        /// <summary>
        /// 规格类型
        /// </summary>
        public string ItemType
        {
            get { return this.itemType; }
            set
            {
                if (this.itemType != value)
                {
                    this.itemType = value;
                    this.OnPropertyChanged("ItemType");
                }
            }
        }

        /// <summary>
        /// 添加规格的类型集
        /// </summary>
        public static readonly List<string> itemTypes = new List<string> { "规格1", "规格2" };

        /// <summary>
        /// 规格类型集
        /// </summary>
        public List<string> ItemTypes
        {
            get
            {
                // Every instance returns the same static list, so any change to it is seen by all
                // arguments.
                return IncreaseSpecificationsArgument.itemTypes;
            }
        }

        /// <summary>
        /// 获取错误内容。
        /// </summary>
        public string Error
        {
            get
            {
                // SelectedAttribute has no case in the indexer, so it yields an empty string and
                // is filtered out; the result lists one message per failing field, one per line.
                var errors = new string[] 
                {
                    this["SelectedCategoryId"],
                    this["SelectedAttribute"],
                    this["ItemType"],
                    this["OptionValues"]
                };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// 检查指定属性名称的错误。
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        // Null, zero and negative ids all fail, since a lifted comparison with
                        // null is false.
                        if (!(this.SelectedCategoryId > 0))
                        {
                            return "不能为空";
                        }
                        break;
                    case "ItemType":
                        if (string.IsNullOrWhiteSpace(this.ItemType))
                        {
                            return "不能为空";
                        }
                        break;
                    case "OptionValues":
                        // The option list must pass IsEmptyAndGreaterThanZero, otherwise a message
                        // pointing to quick add is returned.
                        if (!this.OptionValues.IsEmptyAndGreaterThanZero())
                        {
                            return "规格值选项不能为空，请使用快速添加";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 将当前属性更改项转换成文本
        /// </summary>
        /// <returns>转换的文本</returns>
        public override string ToString()
        {
            //添加“规格名字 : 规格值1,规格值2”文本
            List<string> properties = new List<string>();
            List<string> values = new List<string>();
            // Only option values are listed; for example Name "Color" with options Red and Blue
            // gives "Color:Red,Blue", and with no options the text is just the name and a colon.
            if (this.OptionValues.IsEmptyAndGreaterThanZero())
            {
                foreach (var option in this.OptionValues)
                {
                    values.Add(option.Value);
                }
            }
            string propertyText = this.Name + ":" + string.Join(",", values);
            properties.Add(propertyText);

            // The list always holds exactly one entry, so the join adds no separator.
            return string.Join("; ", properties);
        }

        /// <summary>
        /// 序列化对象。
        /// </summary>
        public override string SerializeObject()
        {
            // OptionValues is serialized separately and stored as a string, so DeserializeObject
            // reads it as a string and deserializes it a second time.
            return base.SerializeObject(new
            {
                SelectedCategoryId = this.SelectedCategoryId,
                Name = this.Name,
                ItemType = this.ItemType,
                OptionValues = JsonConvert.SerializeObject(this.OptionValues),
            });
        }

        /// <summary>
        /// 反序列化对象。
        /// </summary>
        public override void DeserializeObject(string Data)
        {
            var jObject = JObject.Parse(Data);
            // Restoring through the properties raises a change notification for each field that
            // differs.
            this.SelectedCategoryId = jObject.Value<long>("SelectedCategoryId");
            this.Name = jObject.Value<string>("Name");
            this.ItemType = jObject.Value<string>("ItemType");
            // A null option list was written as the JSON text null, which reads back as a null
            // list.
            this.OptionValues = JsonConvert.DeserializeObject<List<VariationValue>>(jObject.Value<string>("OptionValues"));
        }
    }
}
