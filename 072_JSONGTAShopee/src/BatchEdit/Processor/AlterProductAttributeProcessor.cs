/*
 * Implements a batch edit that writes one chosen attribute value onto every product of a chosen
 * category, replacing any earlier value with the same attribute id. AlterProductAttributeProcessor
 * keeps the shop and builds a ProductAttributeArgument from it, and Process reads that argument's
 * SelectedCategoryId and SelectedAttribute for each product. Whenever its category changes, the
 * argument reloads that category's attribute list on a background call and keeps the selection in
 * line with the list. It also reports missing fields through IDataErrorInfo and saves and restores
 * its selection as JSON, so a stored edit can be rebuilt by DeserializeObject.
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
    /// 批改修改指定属性
    /// </summary>
    internal class AlterProductAttributeProcessor : ProcessorBase<PropertiesInfo, ProductAttributeArgument>
    {
        /// <summary>
        /// 当前的店铺
        /// </summary>
        readonly OnlineShop _currentShop;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        public AlterProductAttributeProcessor(OnlineShop currentShop)
        {
            // The shop is needed later to build every argument, so a missing shop is rejected here
            // instead of on first use.
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this._currentShop = currentShop;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get
            {
                return "修改指定属性(将覆盖旧的属性值)";
            }
        }

        /// <summary>
        /// XAML模板资源键
        /// </summary>
        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductPropertiesProcessor";
            }
        }

        /// <summary>
        /// 获取默认参数实例
        /// </summary>
        /// <returns>默认参数实例</returns>
        protected override ProductAttributeArgument GetArgumentDefault()
        {
            // Each default argument is bound to the same shop, which its attribute lookups rely
            // on.
            return new ProductAttributeArgument(this._currentShop);
        }

        /// <summary>
        /// 处理方法
        /// </summary>
        /// <param name="value">用于批改的对象</param>
        /// <param name="argument">参数实例</param>
        /// <returns>已处理的对象</returns>
        protected override PropertiesInfo Process(PropertiesInfo value, ProductAttributeArgument argument)
        {
            // Only products whose CategoryId equals the selected category are changed; all others,
            // and every product when argument is null, are returned untouched.
            if (argument != null && value.CategoryId == argument.SelectedCategoryId)
            {
                // The selected attribute expands into ShopeeAttribute entries; they are listed
                // once so the removal and the append below work on the same set.
                var attrs = argument.SelectedAttribute.GetProperties().ToList();
                var _attributeList = new List<ShopeeAttribute>();
                if (value.ProductAttribute != null)
                {
                    _attributeList.AddRange(value.ProductAttribute);
                    // Existing entries whose AttrId matches any new entry are dropped, so new
                    // values overwrite instead of duplicating; for example old ids [1, 2] with new
                    // id [2] give [1, new 2].
                    _attributeList.RemoveAll(p => attrs.Contains(p2 => p2.AttrId == p.AttrId));
                }
                // The new entries go after the kept ones, and a product with no attributes at all
                // still receives them.
                _attributeList.AddRange(attrs);
                value.ProductAttribute = _attributeList.ToArray();
            }

            return value;
        }

        /// <summary>
        /// 重置参数
        /// </summary>
        public override void ResetArgument()
        {
            // The fresh argument keeps category and attribute; setting SelectedCategoryId first
            // starts a reload, and when that list arrives the AttributeList setter keeps
            // SelectedAttribute if its Id is still in it.
            var newArgument = new ProductAttributeArgument(this._currentShop)
            {
                SelectedCategoryId = this.Argument.SelectedCategoryId,
                SelectedAttribute = this.Argument.SelectedAttribute,
            };
            this.Argument = newArgument;
        }
    }

    /// <summary>
    /// 用于批改的属性类
    /// </summary>
    internal class ProductAttributeArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// 类目ID
        /// </summary>
        private long? _selectedCategoryId;

        /// <summary>
        /// 产品属性集
        /// </summary>
        private ProductAttr[] _attributeList;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        public ProductAttributeArgument(OnlineShop currentShop)
        {
            // CurrentShop is used for every attribute lookup, both the background load and
            // DeserializeObject.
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
                // Only a real change notifies and reloads, so assigning the same id again starts
                // no new request.
                if (this._selectedCategoryId != value)
                {
                    this._selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");

                    // Every new category, including null, either reloads or clears the attribute
                    // list.
                    this.BeginLoadAttribute();
                }
            }
        }

        /// <summary>
        /// 是否正在加载属性集
        /// </summary>
        private bool _isLoadAttributeList;

        /// <summary>
        /// 是否正在加载属性集
        /// </summary>
        public bool IsLoadAttributeList
        {
            get
            {
                return this._isLoadAttributeList;
            }
            set
            {
                if (this._isLoadAttributeList != value)
                {
                    this._isLoadAttributeList = value;
                    this.OnPropertyChanged("IsLoadAttributeList");
                }
            }
        }

        /// <summary>
        /// 开始加载属性集
        /// </summary>
        private void BeginLoadAttribute()
        {
            // A null id makes the lifted comparison false, so null, zero and negative ids all
            // clear the list instead of querying.
            if (this.SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                // The category id is passed both as the lookup argument and as the tag, so
                // EndLoadAttribute can tell which category the answer belongs to.
                ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(this.CurrentShop).GetAttrs,
                                    this.SelectedCategoryId.Value, false, this.EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }

        /// <summary>
        /// 结束加载属性集
        /// </summary>
        /// <param name="callbackResult">线程代理执行结果</param>
        private void EndLoadAttribute(ThreadProxyCallbackResult callbackResult)
        {
            long categoryId = (long)callbackResult.Tag;
            // Answers for a category that is no longer selected are ignored, so a slow reply
            // cannot overwrite the list of a later choice, and the loading flag stays as the newer
            // request set it.
            if (categoryId == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                if (callbackResult.HasError)
                {
                    // On failure the list is cleared, which through the AttributeList setter also
                    // clears the selection, before the error text is shown.
                    this.AttributeList = null;
                    MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                    return;
                }
                // A result that is null or of another type is treated like an empty answer and
                // clears the list.
                var list = callbackResult.Result as ProductAttr[];
                if (list != null)
                {
                    this.AttributeList = list;
                }
                else
                {
                    this.AttributeList = null;
                }
            }
        }

        /// <summary>
        /// 选择的属性
        /// </summary>
        private ProductAttr _selectedAttribute;
        /// <summary>
        /// 选择的属性
        /// </summary>
        public ProductAttr SelectedAttribute
        {
            get
            {
                return this._selectedAttribute;
            }
            set
            {
                // Null assignments are ignored, so the selection can only be cleared by the
                // AttributeList setter, which writes the field directly.
                if (this._selectedAttribute != value && value != null)
                {
                    this._selectedAttribute = value;
                    this.OnPropertyChanged("SelectedAttribute");
                }
            }
        }

        /// <summary>
        /// 产品属性集
        /// </summary>
        public ProductAttr[] AttributeList
        {
            get
            {
                return this._attributeList;
            }
            private set
            {
                if (this._attributeList != value)
                {
                    this._attributeList = value;
                    this.OnPropertyChanged("AttributeList");
                    // A new list picks its first attribute when none is chosen yet or the chosen one is not in it.
                    if (value == null || this.SelectedAttribute == null || !value.Any(s => s.Id == this.SelectedAttribute.Id))
                    {
                        // The field is written directly, since the setter ignores null writes.
                        this._selectedAttribute = value != null ? value.FirstOrDefault() : null;
                        this.OnPropertyChanged("SelectedAttribute");
                    }
                }
            }
        }

        /// <summary>
        /// 获取错误内容。
        /// </summary>
        public string Error
        {
            get
            {
                // The messages of both checked properties are joined with newlines after blanks
                // are dropped; with neither set, the required-field text appears twice.
                var errors = new string[] 
                {
                    this["SelectedCategoryId"],
                    this["SelectedAttribute"]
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
                    case "SelectedAttribute":
                        if (this.SelectedAttribute == null)
                        {
                            return "不能为空";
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
            if (this.SelectedAttribute != null)
            {
                var propList = this.SelectedAttribute.GetProperties().ToList();
                //添加不同属性的属性值
                List<string> properties = new List<string>();
                // Each AttrId group becomes one part; for example two entries with AttrId 7 whose
                // SelectValues give a,b and c produce "7:a,b,c", and parts are joined by "; ".
                foreach (var group in propList.GroupBy(prop => prop.AttrId))
                {
                    string propertyName = string.Empty;
                    List<string> vals = new List<string>();
                    foreach (var item in group)
                    {
                        if (string.IsNullOrEmpty(propertyName))
                        {
                            // The label is the numeric AttrId of the group's first entry, not a
                            // display name.
                            propertyName = item.AttrId.ToString();
                        }
                        // Entries without SelectValues add nothing, so a group can end up as just
                        // "7:".
                        if (item.SelectValues != null)
                        {
                            vals.Add(string.Join(",", item.SelectValues.Select(s => s.AttrValue)));
                        }
                    }
                    string propertyText = propertyName + ":" + string.Join(",", vals);
                    properties.Add(propertyText);
                }
                return string.Join("; ", properties);
            }
            return string.Empty;
        }

        /// <summary>
        /// 序列化对象。
        /// </summary>
        public override string SerializeObject()
        {
            string value = string.Empty;
            // Each cast below tests for one concrete attribute kind and on a match replaces value
            // with that kind's selection fields; if several match, the last one wins, and an
            // unlisted kind leaves value empty.
            ProductAttrNameForDropDown productAttrNameForDropDown = this.SelectedAttribute as ProductAttrNameForDropDown;
            if (productAttrNameForDropDown != null)
            {
                value = JsonConvert.SerializeObject(new
                {
                    SelectedItem = productAttrNameForDropDown.SelectedItem,
                    SelectedItemUnit = productAttrNameForDropDown.SelectedItemUnit,
                });
            }

            ProductAttrNameForInput productAttrNameForInput = this.SelectedAttribute as ProductAttrNameForInput;
            if (productAttrNameForInput != null)
            {
                value = JsonConvert.SerializeObject(new
                {
                    SelectedDateTime = productAttrNameForInput.SelectedDateTime,
                    SelectedItemUnit = productAttrNameForInput.SelectedItemUnit,
                    Value = productAttrNameForInput.Value,
                });
            }

            ProductAttrNameForListBox productAttrNameForListBox = this.SelectedAttribute as ProductAttrNameForListBox;
            if (productAttrNameForListBox != null)
            {
                value = JsonConvert.SerializeObject(new
                {
                    SelectedItemValue = productAttrNameForListBox.SelectedItemValue,
                    SelectedItemUnit = productAttrNameForListBox.SelectedItemUnit,
                });
            }

            ProductAttrNameForMultipleSelect productAttrNameForMultipleSelect = this.SelectedAttribute as ProductAttrNameForMultipleSelect;
            if (productAttrNameForMultipleSelect != null)
            {
                value = JsonConvert.SerializeObject(new
                {
                    SelectedItems = productAttrNameForMultipleSelect.SelectedItems,
                    SelectedItemUnit = productAttrNameForMultipleSelect.SelectedItemUnit,
                });
            }

            ProductAttrNameForMultipleSelectComboBox productAttrNameForMultipleSelectComboBox =
                this.SelectedAttribute as ProductAttrNameForMultipleSelectComboBox;
            if (productAttrNameForMultipleSelectComboBox != null)
            {
                value = JsonConvert.SerializeObject(new
                {
                    SelectedItems = productAttrNameForMultipleSelectComboBox.SelectedItems,
                    SelectedItemUnit = productAttrNameForMultipleSelectComboBox.SelectedItemUnit,
                });
            }

            // The kind-specific JSON is stored as a string inside the outer object, so
            // DeserializeObject parses AttrValue a second time; only the attribute's Id is saved,
            // not its definition.
            return base.SerializeObject(new
            {
                SelectedCategoryId = this.SelectedCategoryId,
                AttrId = this.SelectedAttribute.Id,
                AttrValue = value
            });
        }

        /// <summary>
        /// 反序列化对象。
        /// </summary>
        public override void DeserializeObject(string Data)
        {
            var jObject = JObject.Parse(Data);
            // Assigning the category starts the background load as a side effect, while the lookup
            // below fetches the attributes directly so the saved one can be restored at once.
            this.SelectedCategoryId = jObject.Value<long>("SelectedCategoryId");
            long attrId = jObject.Value<long>("AttrId");
            string attrValue = jObject.Value<string>("AttrValue");
            // The saved attribute is found again by Id in the category's current list; if it is
            // gone, the saved values are dropped and the selection is left as it was.
            var attr = ProductCategoryBLL.CreateInstance(this.CurrentShop).GetAttrs(this.SelectedCategoryId.Value, false).FirstOrDefault(s => s.Id == attrId);
            if (attr == null)
            {
                return;
            }
            // Each branch reads back the fields SerializeObject wrote for that input type; any
            // other type gets no values but is still selected below.
            switch (attr.InputType)
            {
                case AttributeInputType.DropDown:
                    var productAttrNameForDropDown = attr as ProductAttrNameForDropDown;
                    var jToken = JToken.Parse(attrValue);
                    var val = jToken.Value<JToken>("SelectedItem");
                    // The saved item is rebuilt as a new ProductAttrValue from its stored fields,
                    // not looked up among the attribute's options.
                    productAttrNameForDropDown.SelectedItem = GetAttrValue(val);
                    productAttrNameForDropDown.SelectedItemUnit = jToken.Value<string>("SelectedItemUnit");
                    break;
                case AttributeInputType.Input:
                    var productAttrNameForInput = attr as ProductAttrNameForInput;
                    var inputJson = JToken.Parse(attrValue);
                    productAttrNameForInput.Value = inputJson.Value<string>("Value");
                    productAttrNameForInput.SelectedItemUnit = inputJson.Value<string>("SelectedItemUnit");
                    productAttrNameForInput.SelectedDateTime = inputJson.Value<DateTime?>("SelectedDateTime");
                    break;
                case AttributeInputType.ListBox:
                    var productAttrNameForListBox = attr as ProductAttrNameForListBox;
                    var listBoxJson = JToken.Parse(attrValue);
                    productAttrNameForListBox.SelectedItemValue = listBoxJson.Value<string>("SelectedItemValue");
                    productAttrNameForListBox.SelectedItemUnit = listBoxJson.Value<string>("SelectedItemUnit");
                    break;
                case AttributeInputType.MultipleSelect:
                    var productAttrNameForMultipleSelect = attr as ProductAttrNameForMultipleSelect;
                    var multipleSelectJson = JToken.Parse(attrValue);
                    var multipleSelectItems = multipleSelectJson.Value<JArray>("SelectedItems");
                    // Items are added only when the saved array passes IsEmptyAndGreaterThanZero;
                    // each one is rebuilt with GetAttrValue and appended to the SelectedItems
                    // already on the looked-up attribute.
                    if (multipleSelectItems.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in multipleSelectItems)
                        {
                            productAttrNameForMultipleSelect.SelectedItems.Add(GetAttrValue(item));
                        }
                    }
                    productAttrNameForMultipleSelect.SelectedItemUnit = multipleSelectJson.Value<string>("SelectedItemUnit");
                    break;
                case AttributeInputType.MultipleSelectComboBox:
                    var productAttrNameForMultipleSelectComboBox = attr as ProductAttrNameForMultipleSelectComboBox;
                    var comboBoxJson = JToken.Parse(attrValue);
                    var comboBoxItems = comboBoxJson.Value<JArray>("SelectedItems");
                    if (comboBoxItems.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in comboBoxItems)
                        {
                            productAttrNameForMultipleSelectComboBox.SelectedItems.Add(GetAttrValue(item));
                        }
                    }
                    productAttrNameForMultipleSelectComboBox.SelectedItemUnit = comboBoxJson.Value<string>("SelectedItemUnit");
                    break;
            }
            // Selecting last means the selection is the filled-in object; when the background load
            // later delivers a list containing the same Id, the AttributeList setter keeps this
            // object.
            this.SelectedAttribute = attr;
        }

        /// <summary>
        /// Builds a value from the four fields stored for it, reading Id as a long and the rest as
        /// strings.
        /// </summary>
        private ProductAttrValue GetAttrValue(JToken jObject)
        {
            return new ProductAttrValue
            {
                DisplayValueName = jObject.Value<string>("DisplayValueName"),
                Id = jObject.Value<long>("Id"),
                ValueName = jObject.Value<string>("ValueName"),
                ValueUnit = jObject.Value<string>("ValueUnit")
            };
        }
    }
}
