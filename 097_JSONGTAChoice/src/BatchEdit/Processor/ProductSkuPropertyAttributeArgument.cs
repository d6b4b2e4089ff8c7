/*
 * Holds the argument for a SKU-attribute batch edit: a category id, the SKU attributes loaded for
 * that category, and the one attribute the user selected with its chosen values. Choosing a
 * category starts a background load through ThreadProxy, and the callback fills AttributeList,
 * which then selects its first entry. IDataErrorInfo reports a missing category, attribute or
 * values, and ToString renders the selection for display. SerializeObject and DeserializeObject
 * save and restore the state; the restore loads attributes synchronously while isDeserializeObject
 * holds back the automatic load and selection.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ProductSkuPropertyAttributeArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// True only while DeserializeObject runs. It keeps the SelectedCategoryId and
        /// AttributeList setters from starting a load or overwriting the selection being restored.
        /// </summary>
        private bool isDeserializeObject;

        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        public ProductSkuPropertyAttributeArgument(JSON.GTA.Entity.OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }

            this.CurrentShop = currentShop;
        }
        #region SelectedCategory
        private System.Nullable<long> _selectedCategoryId;

        public System.Nullable<long> SelectedCategoryId
        {
            get
            {
                return this._selectedCategoryId;
            }
            set
            {
                // Setting the same id again does nothing, so no reload starts.
                if (this._selectedCategoryId != value)
                {
                    this._selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");
                    if (!this.isDeserializeObject)
                    {
                        this.BeginLoadAttribute();
                    }
                }
            }
        }
        #endregion

        private AliProductAttribute2ForSku _selectedAttribute;

        #region Attributes
        public delegate void AttributesSelectionChanged(object sender, SelectionChangedEventArgs e);
        public event AttributesSelectionChanged SelectChanged;

        void attributes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// A null or non-positive id clears the list instead of loading, since the nullable
        /// comparison is false for null. The category id is passed as the callback tag so
        /// EndLoadAttribute can recognise stale results.
        /// </summary>
        private void BeginLoadAttribute()
        {
            if (this.SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                ThreadProxy.Execute<long, bool, bool, AliProductAttribute2[]>(ProductCategoryBLL.CreateInstance(this.CurrentShop).GetProductAttributes
                    , this.SelectedCategoryId.Value, false, true, EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }

        /// <summary>
        /// Results for a category that is no longer selected are dropped without touching
        /// IsLoadAttributeList. For example, select 5 then 7: the result tagged 5 is ignored, and
        /// the busy flag stays set until the result for 7 arrives.
        /// </summary>
        private void EndLoadAttribute(ThreadProxyCallbackResult result)
        {
            long categoryId = (long)result.Tag;
            if (categoryId == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                if (result.HasError)
                {
                    this.AttributeList = null;
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    AliProductAttribute2[] list = result.Result as AliProductAttribute2[];
                    if (list != null)
                    {
                        // Only SKU attributes are kept, ordered by Spec, which is the same order
                        // DeserializeObject produces.
                        this.AttributeList = new ReadOnlyCollection<AliProductAttribute2ForSku>(list.OfType<AliProductAttribute2ForSku>().OrderBy(s => s.Spec).ToArray());
                    }
                    else
                    {
                        this.AttributeList = null;
                    }
                }

            }
        }


        public AliProductAttribute2ForSku SelectedAttribute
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
                }

            }
        }


        private bool _isLoadAttributeList = false;
        /// <summary>
        /// True from the start of a load until the result for the current category arrives.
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

        private ReadOnlyCollection<AliProductAttribute2ForSku> _attributeList = null;
        public ReadOnlyCollection<AliProductAttribute2ForSku> AttributeList
        {
            get
            {
                return _attributeList;
            }
            // Outside a restore, replacing the list also selects its first attribute, or clears
            // the selection when the list is null.
            private set
            {
                if (_attributeList != value)
                {
                    _attributeList = value;
                    OnPropertyChanged("AttributeList");
                    if (!this.isDeserializeObject)
                    {
                        if (value != null)
                        {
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

        #region IDataErrorInfo 成员

        /// <summary>
        /// Collects the messages for the three checked keys and joins the non-blank ones on
        /// separate lines; the result is empty when all three pass.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new string[] { this["SelectedCategoryId"], this["SelectedAttribute"], this["SelectedAttributeValue"] }
                          .Where(e => !string.IsNullOrWhiteSpace(e));
                return string.Join(Environment.NewLine, errors);
            }
        }

        /// <summary>
        /// An empty string means no error, and unknown column names also return empty. The values
        /// check applies only once an attribute is selected, so with none selected only the
        /// SelectedAttribute message appears.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        if (this.SelectedCategoryId == null || this.SelectedCategoryId <= 0)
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
                    case "SelectedAttributeValue":
                        if (this.SelectedAttribute != null && this.SelectedAttribute.SelectedCount <= 0)
                        {
                            return "属性值不能为空";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        #endregion


        /// <summary>
        /// Groups the selected attribute's properties by AttrId. Each group is named from its first
        /// property's attribute display name, or from the id when that is null, and lists every
        /// value. For example, two properties with AttrId 10 named Color with values Red and Blue
        /// yield Color:Red,Blue, and groups are joined with a semicolon and a space.
        /// </summary>
        public override string ToString()
        {
            if (SelectedAttribute != null)
            {
                var list = SelectedAttribute.Read();

                var groupsList = new System.Collections.Generic.List<string>();
                string splitString1 = ":";

                foreach (var item in list.GroupBy(prop => prop.AttrId))
                {
                    string name = string.Empty;
                    var values = new System.Collections.Generic.List<string>();

                    foreach (var prop in item)
                    {
                        if (string.IsNullOrEmpty(name))
                        {
                            if (prop.Attribute != null)
                            {
                                name = prop.Attribute.DisplayName;
                            }
                            else
                            {
                                name = prop.AttrId.ToString();
                            }
                        }
                        if (prop.AttributeValue != null)
                        {
                            values.Add(prop.AttributeValue.ToString());
                        }
                        else
                        {
                            values.Add(prop.AttrValue);
                        }
                    }


                    groupsList.Add(name + splitString1 + string.Join(",", values));

                }
                return string.Join("; ", groupsList);
            }

            return string.Empty;
        }

        /// <summary>
        /// Expects AttributeList and SelectedAttribute to be set. Properties are gathered from
        /// every loaded attribute, not only the selected one, and the selected attribute is saved
        /// by its Id.
        /// </summary>
        public override string SerializeObject()
        {
            var AliProductPropertylist = new System.Collections.Generic.List<AliProductProperty>();
            foreach (var item in this.AttributeList)
            {
                AliProductPropertylist.AddRange(item.Read());
            }

            // The anonymous object's list is an ArrayList so entries can be added after
            // construction while the object's properties stay read-only.
            var state = new
            {
                SelectedCategoryId = this.SelectedCategoryId,
                AliProductPropertylist = new System.Collections.ArrayList(),
                SelectedAttributeId = this.SelectedAttribute.Id
            };
            foreach (var pro in AliProductPropertylist)
            {
                state.AliProductPropertylist.Add(new
                {
                    attrId = pro.AttrId,
                    attrValueId = pro.AttrValueId,
                    attrValueEnd = pro.AttrValueEnd,
                    attrValueStart = pro.AttrValueStart,
                    attrValueUnit = pro.AttrValueUnit
                });
            }
            return base.SerializeObject(state);

        }

        public override void DeserializeObject(string Data)
        {
            // Raising the flag first stops the category setter from starting a background load and
            // the list setter from auto-selecting.
            this.isDeserializeObject = true;
            var sku = JObject.Parse(Data);
            this.SelectedCategoryId = sku.Value<long>("SelectedCategoryId");
            long SelectedAttributeId = sku.Value<long>("SelectedAttributeId");

            // Loads the attribute list synchronously so saved values can be bound before the
            // method returns.
            var list = ProductCategoryBLL.CreateInstance(this.CurrentShop).GetProductAttributes(this.SelectedCategoryId.Value, false, true);
            this.AttributeList = new ReadOnlyCollection<AliProductAttribute2ForSku>(list.OfType<AliProductAttribute2ForSku>().OrderBy(s => s.Spec).ToArray());



            var Proparr = sku.Value<JArray>("AliProductPropertylist");
            var prolist = new System.Collections.Generic.List<AliProductProperty>();
            foreach (var Products in Proparr)
            {
                // A missing or null attrValueId becomes 0.
                prolist.Add(new AliProductProperty(Products.Value<long>("attrId"), Products.Value<long?>("attrValueId") ?? 0)
                {
                    AttrValueEnd = Products.Value<string>("attrValueEnd"),
                    AttrValueStart = Products.Value<string>("attrValueStart"),
                    AttrValueUnit = Products.Value<string>("attrValueUnit")
                });
            }

            // Each attribute is bound only with the saved properties whose AttrId equals its own
            // Id; attributes with no saved properties are left as loaded.
            foreach (var item in AttributeList)
            {
                if (prolist.FirstOrDefault(o => o.AttrId == item.Id) != null)
                {
                    item.Bind(prolist.Where(o => o.AttrId == item.Id).ToList());
                }
            }
            // The selection is null when the saved attribute id is no longer in the list.
            this.SelectedAttribute = this.AttributeList.FirstOrDefault(o => o.Id == SelectedAttributeId);


            this.isDeserializeObject = false;
        }
    }
}
