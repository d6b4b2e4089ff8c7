/*
 * Holds the batch-edit settings for giving one SKU attribute value a custom image: a category, an
 * attribute of that category, one of its values and the image text. Choosing a category starts a
 * background fetch of its attributes, and the callback keeps only SKU attributes that allow a
 * customized picture. The setters then cascade the selection from the attribute list to its first
 * attribute and on to that attribute's value list. The IDataErrorInfo members report which of the
 * four choices is still blank. SerializeObject writes the choices plus every attribute's bound
 * properties as JSON, and DeserializeObject reads them back with a synchronous fetch, rebinding
 * saved properties before restoring the selections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ProductSkuPropertyImageAttributeArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {

        /// <summary>
        /// 初始化 JSON.GTA.Choice.BatchEdit.Processor.ProductSkuPropertyImageAttributeArgument 类的新实例。
        /// </summary>
        public ProductSkuPropertyImageAttributeArgument(OnlineShop currentShop)
        {
            // A shop is required because every attribute fetch goes through
            // ProductCategoryBLL.CreateInstance(CurrentShop).
            if (currentShop == null) throw new ArgumentNullException("currentShop");

            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// 获取当前淘宝店铺。
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// While true, changing SelectedCategoryId does not start the background attribute load;
        /// DeserializeObject sets it around its category assignment because it fetches the
        /// attributes synchronously itself.
        /// </summary>
        private bool IsBeginLoadAttribute;
        private long? _selectedCategoryId;
        /// <summary>
        /// 获取或设置当前所选类目的 Id。
        /// </summary>
        public long? SelectedCategoryId {
            get { return this._selectedCategoryId; }
            set {
                if (this._selectedCategoryId != value) {
                    this._selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");

                    // A real change of category reloads the attribute list, which in turn resets
                    // the attribute selection.
                    if (!IsBeginLoadAttribute) {
                        BeginLoadAttribute();
                    }
                }
            }
        }
        /// <summary>
        /// 开始加载属性名。
        /// </summary>
        private void BeginLoadAttribute()
        {
            // Null and non-positive ids count as no category: the loading flag is cleared and the
            // list emptied, which through the AttributeList setter also clears SelectedAttribute
            // and SkuAttribute.
            if ((this.SelectedCategoryId ?? 0) > 0) {
                this.IsLoadAttributeList = true;
                // GetProductAttributes runs through ThreadProxy with the category id, false and
                // true as its arguments; EndLoadAttribute receives the outcome, and the id is
                // passed again as the tag so the result can be matched to the selection.
                ThreadProxy.Execute<long, bool, bool, AliProductAttribute2[]>(
                    ProductCategoryBLL.CreateInstance(this.CurrentShop).GetProductAttributes,
                    this.SelectedCategoryId.Value,
                    false,
                    true,
                    EndLoadAttribute,
                    this.SelectedCategoryId.Value);
            }
            else {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }
        /// <summary>
        /// 结束加载属性名。
        /// </summary>
        private void EndLoadAttribute(ThreadProxyCallbackResult result)
        {
            // The tag is read back as the category id that BeginLoadAttribute passed when it
            // started this load.
            long categoryId = (long)result.Tag;
            // Results for a category that is no longer selected are dropped: if the user switches
            // from category 10 to 20 before the load for 10 returns, that callback carries tag 10
            // and leaves the list and loading flag alone, waiting for the load for 20.
            if (categoryId == this.SelectedCategoryId) {
                this.IsLoadAttributeList = false;
                if (!result.HasError) {
                    AliProductAttribute2[] attributes = result.Result as AliProductAttribute2[];
                    List<AliProductAttribute2ForSku> attrList = new List<AliProductAttribute2ForSku>();

                    if (attributes != null) {
                        // Only attributes of the SKU subtype are kept, and of those only the ones
                        // with CustomizedPic set; a category with none yields an empty list, not
                        // null.
                        foreach (AliProductAttribute2 attr in attributes) {
                            if (attr is AliProductAttribute2ForSku) {
                                attrList.Add(attr as AliProductAttribute2ForSku);
                            }
                        }
                        this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(attrList.Where(attr => attr.CustomizedPic).ToArray());
                    }
                    else {
                        this.AttributeList = null;
                    }
                }
                else {
                    // A failed load clears the list, and with it the attribute selections, then
                    // shows the error text to the user.
                    this.AttributeList = null;
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            }
        }

        private AliProductAttribute2 _selectedAttribute;
        /// <summary>
        /// 获取或设置所选中的属性。
        /// </summary>
        public AliProductAttribute2 SelectedAttribute {
            get { return _selectedAttribute; }
            set {
                if (this._selectedAttribute != value) {
                    this._selectedAttribute = value;
                    OnPropertyChanged("SelectedAttribute");

                    // A non-SKU attribute or null leaves SkuAttribute null, emptying the value
                    // list along with the attribute.
                    var skuAttr = value as AliProductAttribute2ForSku;
                    this.SkuAttribute = skuAttr == null ? null : skuAttr.Values;
                }
            }
        }

        private bool _isLoadAttributeList;
        /// <summary>
        /// 获取当前是否正在加载属性名列表。
        /// </summary>
        public bool IsLoadAttributeList {
            get { return this._isLoadAttributeList; }
            set {
                if (this._isLoadAttributeList != value) {
                    this._isLoadAttributeList = value;
                    this.OnPropertyChanged("IsLoadAttributeList");
                }
            }
        }
        private ReadOnlyCollection<AliProductAttribute2> _attributeList;
        /// <summary>
        /// 获取属性名列表。
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2> AttributeList {
            get { return this._attributeList; }
            private set {
                if (this._attributeList != value) {
                    this._attributeList = value;
                    this.OnPropertyChanged("AttributeList");

                    // Every new list selects its first attribute, or none when the list is null or
                    // empty, which in turn refreshes SkuAttribute.
                    if (value != null) {
                        this.SelectedAttribute = value.FirstOrDefault();
                    }
                    else {
                        this.SelectedAttribute = null;
                    }
                }
            }
        }
        private ReadOnlyCollection<AliProductAttributeValue2> _skuAttribute;
        /// <summary>
        /// 获取所选属性中Sku属性列表。
        /// </summary>
        public ReadOnlyCollection<AliProductAttributeValue2> SkuAttribute {
            get { return this._skuAttribute; }
            set {
                if (this._skuAttribute != value) {
                    this._skuAttribute = value;
                    this.OnPropertyChanged("SkuAttribute");
                }
            }
        }

        private AliProductAttributeValue2 _selectedSkuAttribute;
        /// <summary>
        /// 获取或设置当前选择的SKU属性项
        /// </summary>
        public AliProductAttributeValue2 SelectedSkuAttribute {
            get { return this._selectedSkuAttribute; }
            set {
                if (this._selectedSkuAttribute != value) {
                    this._selectedSkuAttribute = value;
                    this.OnPropertyChanged("SelectedSkuAttribute");
                }
            }
        }

        private string _skuImageVal;
        public string SkuImageVal {
            get { return this._skuImageVal; }
            set {
                if (this._skuImageVal != value) {
                    this._skuImageVal = value;
                    this.OnPropertyChanged("SkuImageVal");
                }
            }
        }

        #region IDataErrorInfo 成员

        /// <summary>
        /// Gathers the four field checks below and joins the non-blank messages with line breaks;
        /// an empty string means all four are filled.
        /// </summary>
        public string Error {
            get {
                var col = new string[] { 
                    this["SelectedCategoryId"], 
                    this["SelectedAttribute"],
                    this["SelectedSkuAttribute"],
                    this["SkuImageVal"]
                };
                return string.Join(Environment.NewLine, col.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName] {
            get {
                // The category id must be positive, the two selections non-null and the image text
                // non-blank; any other column name counts as valid and returns an empty string.
                switch (columnName) {
                    case "SelectedCategoryId":
                        if ((this.SelectedCategoryId ?? 0) <= 0) {
                            return "不能为空";
                        }
                        break;
                    case "SelectedAttribute":
                        if (this.SelectedAttribute == null) {
                            return "不能为空";
                        }
                        break;
                    case "SelectedSkuAttribute":
                        if (this.SelectedSkuAttribute == null) {
                            return "不能为空";
                        }
                        break;
                    case "SkuImageVal":
                        if (string.IsNullOrWhiteSpace(this.SkuImageVal)) {
                            return "不能为空";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        #endregion



        /// <summary>
        /// 返回表示当前对象的字符串。
        /// </summary>
        public override string ToString()
        {
            // With an image set the text reads attribute display name, value names in brackets,
            // then the image, e.g. Color[Red]:a.jpg; with no image the summary is empty.
            if (!string.IsNullOrWhiteSpace(this.SkuImageVal)) {
                return string.Format("{0}[{1}]:{2}", this.SelectedAttribute.DisplayName, this.SelectedSkuAttribute.Names, this.SkuImageVal);
            }
            else {
                return string.Empty;
            }
        }

        /// <summary>
        /// 序列化当前类。
        /// </summary>
        public override string SerializeObject()
        {
            var attrList = new List<AliProductProperty>();
            // Read is called on every attribute in the list, not only the selected one, so the
            // bound properties of all image-capable attributes are saved.
            foreach (AliProductAttribute2 attribute in this.AttributeList) {
                attrList.AddRange(attribute.Read());
            }

            // These property names are the keys DeserializeObject reads back, so renaming one here
            // breaks the loading of saved settings.
            var query = new {
                SelectedCategoryId = this.SelectedCategoryId,
                SelectedAttributeId = this.SelectedAttribute.Id,
                SelectedSkuAttributeId = this.SelectedSkuAttribute.Id,
                SkuImageVal = this.SkuImageVal,
                AliProductPropertylist = new ArrayList()
            };
            foreach (var item in attrList) {
                query.AliProductPropertylist.Add(new { attrId = item.AttrId, attrValueId = item.AttrValueId, attrValueEnd = item.AttrValueEnd, attrValueStart = item.AttrValueStart, attrValueUnit = item.AttrValueUnit });
            }
            return base.SerializeObject(query);
        }
        /// <summary>
        /// 反序列化当前对象。
        /// </summary>
        public override void DeserializeObject(string Data)
        {
            var json = JObject.Parse(Data);

            // The flag stops the category assignment from starting an asynchronous load alongside
            // the synchronous fetch below; it is reset straight after so later user changes load
            // normally.
            this.IsBeginLoadAttribute = true;
            this.SelectedCategoryId = json.Value<long>("SelectedCategoryId");

            this.IsBeginLoadAttribute = false;
            long SelectedAttributeId = json.Value<long>("SelectedAttributeId");

            long SelectedSkuAttributeId = json.Value<long>("SelectedSkuAttributeId");

            this.SkuImageVal = json.Value<string>("SkuImageVal");

            // Fetched on the calling thread with the same arguments and the same filter as the
            // background load, so the restored list matches what the user would see.
            var attributes = ProductCategoryBLL.CreateInstance(this.CurrentShop).GetProductAttributes(this.SelectedCategoryId.Value, false, true);

            var attrList = new List<AliProductAttribute2ForSku>();

            // If the fetch returns null, only the category id and image text are restored and the
            // attribute list is left as it was.
            if (attributes != null) {
                foreach (AliProductAttribute2 attr in attributes) {
                    if (attr is AliProductAttribute2ForSku) {
                        attrList.Add(attr as AliProductAttribute2ForSku);
                    }
                }

                this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(attrList.Where(attr => attr.CustomizedPic).ToArray());

                var AliProductPropertylist = json.Value<JArray>("AliProductPropertylist");
                var attrOldList = new List<AliProductProperty>();
                foreach (var item in AliProductPropertylist) {
                    // A missing or null attrValueId is restored as 0.
                    attrOldList.Add(
                        new AliProductProperty(item.Value<long>("attrId"), item.Value<long?>("attrValueId") ?? 0) {
                            AttrValueEnd = item.Value<string>("attrValueEnd"),
                            AttrValueStart = item.Value<string>("attrValueStart"),
                            AttrValueUnit = item.Value<string>("attrValueUnit")
                        });
                }

                // Each attribute is bound to all saved entries with its id; attributes without
                // saved entries stay unbound.
                foreach (var item in this.AttributeList) {
                    if (attrOldList.FirstOrDefault(o => o.AttrId == item.Id) != null) {
                        item.Bind(attrOldList.Where(o => o.AttrId == item.Id).ToList());
                    }
                }

                // Setting AttributeList already selected its first attribute; this replaces it
                // with the saved one, or null if that id is gone, and through the setter refreshes
                // SkuAttribute before the saved value is looked up in it.
                this.SelectedAttribute = this.AttributeList.FirstOrDefault(o => o.Id == SelectedAttributeId);

                this.SelectedSkuAttribute = this.SkuAttribute == null ? null : this.SkuAttribute.FirstOrDefault(o=>o.Id==SelectedSkuAttributeId);
            }
        }
    }







}
