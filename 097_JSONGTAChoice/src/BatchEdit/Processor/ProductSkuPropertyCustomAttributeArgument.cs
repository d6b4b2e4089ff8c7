/*
 * Holds the user's choice of a category, a customisable SKU attribute, one of its values and a
 * custom text for a batch-edit step, and saves and restores that choice as JSON. Setting
 * SelectedCategoryId starts an asynchronous attribute load, and its callback keeps only SKU
 * attributes with CustomizedName set. Replacing AttributeList selects its first entry, and
 * SelectedAttribute in turn fills SkuAttribute with that attribute's values. The
 * IsDeserializeObject flag turns off the automatic load and first-item selection, so
 * DeserializeObject can load attributes synchronously and restore the saved selection itself. The
 * indexer checks the four chosen inputs, and Error joins its messages.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// SKU自定义属性的参数。
    /// </summary>
    class ProductSkuPropertyCustomAttributeArgument : ProcessorConvert, IDataErrorInfo,ISelectedCategoryIdArgument
    {
        /// <summary>
        /// 使用指定的店铺初始化
        /// <see cref="ProductSkuPropertyCustomAttributeArgument"/>类的新实例。
        /// </summary>
        /// <param name="currentShop">当前店铺。</param>
        /// <exception cref="System.ArgumentNullException"><b>currentShop</b> 为 <b>null</b>。</exception>
        public ProductSkuPropertyCustomAttributeArgument(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            // CurrentShop is used to create the ProductCategoryBLL for both the asynchronous load
            // and the synchronous load in DeserializeObject.
            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// 获取当前店铺。
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        #region Properties
        /// <summary>
        /// 选中的叶子类目Id.
        /// </summary>
        long? _selectedCategoryId;
        /// <summary>
        /// 获取或设置 <see cref="SelectedCategoryId"/>属性值。
        /// 选中的叶子类目Id.
        /// </summary>
        public long? SelectedCategoryId
        {
            get { return _selectedCategoryId; }
            set
            {
                if (_selectedCategoryId != value)
                {
                    _selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");
                    // DeserializeObject sets the flag, so no asynchronous load starts here during
                    // a restore; such a load could finish later and replace the restored list and
                    // selection.
                    if (!IsDeserializeObject)
                    {
                        this.BeginLoadAttribute();
                    }
                }
            }
        }
        void BeginLoadAttribute()
        {
            // A null id also fails this lifted comparison, so null, 0 and negative ids all take
            // the else branch. That branch clears the list, and through the AttributeList setter
            // it also clears the selected attribute and its values.
            if (SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                // The category id is passed as the tag so EndLoadAttribute can tell which request
                // a result belongs to. The two boolean arguments match those passed in
                // DeserializeObject.
                ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes, SelectedCategoryId.Value, false, true, EndLoadAttribute, SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }
        void EndLoadAttribute(ThreadProxyCallbackResult result)
        {
            var categoryId = (long)result.Tag;
            // A result for a category that is no longer selected is dropped. For example, if the
            // user picks 5 and then 7, and the load for 5 finishes last, its tag 5 differs from 7
            // and the list is left to the load for 7.
            if (categoryId == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                if (result.HasError)
                {
                    // On failure the list is cleared before the message is shown, which also
                    // clears the selection through the AttributeList setter.
                    this.AttributeList = null;
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                var attributes = result.Result as AliProductAttribute2[];
                var temps = new List<AliProductAttribute2ForSku>();
                if (attributes != null)
                {
                    foreach (var item in attributes)
                    {
                        // Only SKU attributes carry the Values list that SelectedAttribute needs
                        // to fill SkuAttribute.
                        if (item is AliProductAttribute2ForSku)
                        {
                            temps.Add(item as AliProductAttribute2ForSku);
                        }

                    }
                    // Of those, only attributes with CustomizedName set are offered.
                    // DeserializeObject applies the same filter, so saved attribute ids are found
                    // again.
                    var skuAtts =
                    from att in temps
                    where att.CustomizedName
                    select att;
                    this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(skuAtts.ToArray());
                }
                else
                {
                    // A null result, or one that is not an attribute array, is treated as no
                    // attributes.
                    this.AttributeList = null;
                }
            }
        }

        /// <summary>
        /// 是否正在加载属性列表。
        /// </summary>
        bool _isLoadAttributeList;
        /// <summary>
        /// 获取或设置 <see cref="IsLoadAttributeList"/>属性值。
        /// 是否正在加载属性列表。
        /// </summary>
        public bool IsLoadAttributeList
        {
            get { return _isLoadAttributeList; }
            set
            {
                if (_isLoadAttributeList != value)
                {
                    _isLoadAttributeList = value;
                    this.OnPropertyChanged("IsLoadAttributeList");
                }
            }
        }

        /// <summary>
        /// SKU 属性列表。
        /// </summary>
        ReadOnlyCollection<AliProductAttribute2> _attributeList;
        /// <summary>
        /// 获取或设置 <see cref="AttributeList"/>属性值。
        /// SKU 属性列表。
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2> AttributeList
        {
            get { return _attributeList; }
            private set
            {
                // This is a reference comparison, so every load assigns a new collection and
                // raises the notification, even when the contents are equal.
                if (_attributeList != value)
                {
                    _attributeList = value;
                    this.OnPropertyChanged("AttributeList");
                    // While deserializing, the first entry is not picked here, because
                    // DeserializeObject restores the saved attribute right after it sets the list.
                    if (!IsDeserializeObject)
                    {
                        if (value != null)
                        {
                            // An empty list gives null, which also clears SkuAttribute.
                            this.SelectedAttribute = value.FirstOrDefault();
                        }
                        else
                        {
                            this.SelectedAttribute = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 选中的自定义SKU属性。
        /// </summary>
        AliProductAttribute2 _selectedAttribute;
        /// <summary>
        /// 获取或设置 <see cref="SelectedAttribute"/>属性值。
        /// 选中的自定义SKU属性。
        /// </summary>
        public AliProductAttribute2 SelectedAttribute
        {
            get
            {
                return _selectedAttribute;
            }
            set
            {
                if (_selectedAttribute != value)
                {
                    _selectedAttribute = value;
                    this.OnPropertyChanged("SelectedAttribute");
                    var skuAttribute = value as AliProductAttribute2ForSku;
                    // Attributes that are not AliProductAttribute2ForSku leave SkuAttribute null,
                    // so no value can be chosen. This also runs during deserialization, and the
                    // restore relies on it to look up the saved value id.
                    this.SkuAttribute = skuAttribute != null ? skuAttribute.Values : null;
                }
            }
        }

        /// <summary>
        /// SKU属性值列表。
        /// </summary>
        ReadOnlyCollection<AliProductAttributeValue2> _skuAttribute;
        /// <summary>
        /// 获取或设置 <see cref="SkuAttribute"/>属性值。
        /// SKU属性值列表。
        /// </summary>
        public ReadOnlyCollection<AliProductAttributeValue2> SkuAttribute
        {
            get
            {
                return _skuAttribute;
            }
            set
            {
                if (_skuAttribute != value)
                {
                    _skuAttribute = value;
                    this.OnPropertyChanged("SkuAttribute");
                }
            }
        }


        /// <summary>
        /// 选中的SKU属性值。
        /// </summary>
        AliProductAttributeValue2 _selectedSkuAttribute;
        /// <summary>
        /// 获取或设置 <see cref="SelectedSkuAttribute"/>属性值。
        /// 选中的SKU属性值。
        /// </summary>
        public AliProductAttributeValue2 SelectedSkuAttribute
        {
            get
            {
                return _selectedSkuAttribute;
            }
            set
            {
                if (_selectedSkuAttribute != value)
                {
                    _selectedSkuAttribute = value;
                    this.OnPropertyChanged("SelectedSkuAttribute");
                }
            }
        }

        /// <summary>
        /// SKU属性的值。
        /// </summary>
        string _skuCustomVal;
        /// <summary>
        /// 获取或设置 <see cref="SkuCustomVal"/>属性值。
        /// SKU属性的值。
        /// </summary>
        public string SkuCustomVal
        {
            get
            {
                return _skuCustomVal;
            }
            set
            {
                if (_skuCustomVal != value)
                {
                    _skuCustomVal = value;
                    this.OnPropertyChanged("SkuCustomVal");
                }
            }
        }
        #endregion

        #region Implement IDataErrorInfo.
        /// <summary>
        /// 获取正在更改的对象的错误消息。
        /// 获取对象的错误消息。
        /// </summary>
        public string Error
        {
            get
            {
                // Collects the indexer's message for each of the four inputs. Blank messages are
                // dropped, so the result is empty when all inputs are valid and otherwise has one
                // line per failing input.
                var errors = new List<string>
                {
                    this["SelectedCategoryId"],
                    this["SelectedAttribute"],
                    this["SelectedSkuAttribute"],
                    this["SkuCustomVal"]
                };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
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
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        // The negated comparison treats null as invalid, along with 0 and negative
                        // ids.
                        if (!(SelectedCategoryId > 0))
                        {
                            return "不能为空";
                        }
                        break;
                    case "SelectedAttribute":
                        if (SelectedAttribute == null)
                        {
                            return "不能为空";
                        }
                        break;
                    case "SelectedSkuAttribute":
                        if (SelectedSkuAttribute == null)
                        {
                            return "不能为空";
                        }
                        break;
                    case "SkuCustomVal":
                        // Text made only of whitespace counts as empty.
                        if (string.IsNullOrWhiteSpace(SkuCustomVal))
                        {
                            return "不能为空";
                        }
                        break;
                }
                // Both unknown property names and valid values yield an empty string, which means
                // no error.
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// <see cref="ProductSkuPropertyCustomAttributeArgument"/>属性的描述。
        /// 返回对象的描述。
        /// </summary>
        public override string ToString()
        {
            // Without a custom text the description is empty.
            if (!string.IsNullOrWhiteSpace(SkuCustomVal))
            {
                // For example, DisplayName Colour, value Names Red and text Dark red give
                // Colour[Red]:Dark red.
                return string.Format("{0}[{1}]:{2}", SelectedAttribute.DisplayName, SelectedSkuAttribute.Names, SkuCustomVal);
            }
            return string.Empty;
        }

        /// <summary>
        /// 将对象序列化为指定的字符串。
        /// </summary>
        /// <returns>返回字符串。</returns>
        public override string SerializeObject()
        {
            //保存所有商品属性.
            var data = new List<AliProductProperty>();
            // The current properties of every offered attribute are saved, not just the selected
            // one, so DeserializeObject can bind them back by attribute id.
            foreach (var item in AttributeList)
            {
                data.AddRange(item.Read());
            }
            // AliProductPropertylist is an ArrayList because anonymous type members are read-only;
            // the list object itself can still be filled after construction.
            var info = new
            {
                this.SelectedCategoryId,
                SelectedAttributeId = this.SelectedAttribute.Id,
                SelectedSkuAttributeId = SelectedSkuAttribute.Id,
                this.SkuCustomVal,
                AliProductPropertylist = new ArrayList()
            };
            foreach (var item in data)
            {
                // Json.NET writes these anonymous members with their C# names, which are the keys
                // the restore reads.
                info.AliProductPropertylist.Add(new { item.AttrId, item.AttrValueId, item.AttrValueEnd, item.AttrValueStart, item.AttrValueUnit});
            }
            return base.SerializeObject(info);        
        }

        /// <summary>
        /// Set only for the duration of DeserializeObject. While it is true, the SelectedCategoryId
        /// and AttributeList setters skip the asynchronous load and the first-item selection.
        /// </summary>
        public bool IsDeserializeObject;
        /// <summary>
        /// 将字符串反序列化为对象。
        /// </summary>
        /// <param name="Data">字符串。</param>
        public override void DeserializeObject(string Data)
        {
            // Set before any property is assigned, so assigning SelectedCategoryId below does not
            // start an asynchronous load.
            IsDeserializeObject = true;
            try
            {
            var json = JObject.Parse(Data);
            // The keys are the anonymous member names that SerializeObject writes.
            this.SelectedCategoryId = json.Value<long>("SelectedCategoryId");
            var SelectedAttributeId = json.Value<long>("SelectedAttributeId");
            var SelectedSkuAttributeId = json.Value<long>("SelectedSkuAttributeId");
            this.SkuCustomVal = json.Value<string>("SkuCustomVal");
            // Loaded synchronously, with the same arguments as BeginLoadAttribute, so the list
            // exists before the saved selection is looked up.
            var attributes = ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes(this.SelectedCategoryId.Value, false, true);
            var temps = new List<AliProductAttribute2ForSku>();
            if (attributes != null)
            {
                foreach (var item in attributes)
                {
                    if (item is AliProductAttribute2ForSku)
                    {
                        temps.Add(item as AliProductAttribute2ForSku);
                    }

                }
                var skuAtts =
                from att in temps
                where att.CustomizedName
                select att;
                this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(skuAtts.ToArray());
                // 获取属性序列列表。 
                var AliProductPropertylist = json.Value<JArray>("AliProductPropertylist");
                var AliProductPropertylist2 = new List<AliProductProperty>();
                foreach (var item in AliProductPropertylist)
                {
                    // A null AttrValueId is stored as 0.
                    AliProductPropertylist2.Add(new AliProductProperty(item.Value<long>("AttrId"), item.Value<long?>("AttrValueId") ?? 0)
                    {
                        AttrValueEnd = item.Value<string>("AttrValueEnd"),
                        AttrValueStart = item.Value<string>("AttrValueStart"),
                        AttrValueUnit = item.Value<string>("AttrValueUnit"),
                    });
                }
                foreach (var item in this.AttributeList)
                {
                    // Each attribute receives only the saved properties with its own id;
                    // attributes with none saved are left unbound.
                    if (AliProductPropertylist2.FirstOrDefault(o => o.AttrId == item.Id) != null)
                    {
                        item.Bind(AliProductPropertylist2.Where(o => o.AttrId == item.Id).ToList());
                    }
                }
                // Assigning SelectedAttribute fills SkuAttribute from its Values, which the next
                // step searches for the saved value id. A saved attribute id that is no longer
                // offered gives null.
                this.SelectedAttribute = this.AttributeList.FirstOrDefault(o => o.Id == SelectedAttributeId);
                // If the saved attribute is no longer offered, SkuAttribute is null and no value is
                // selected.
                this.SelectedSkuAttribute = this.SkuAttribute != null ? this.SkuAttribute.FirstOrDefault(o => o.Id == SelectedSkuAttributeId) : null;
            }
            }
            finally
            {
                // The flag is cleared even if an exception is thrown above, so later category
                // changes still load attributes.
                this.IsDeserializeObject = false;
            }
        }
    }
}
