/*
 * Batch-edit step that overwrites one product attribute, chosen from the attributes of a selected
 * category, on every product in that category. ProductAttributeArgument drives the editing:
 * setting a category starts a load of that category's attributes through ThreadProxy, and the
 * callback fills AttributeList with the non-SKU attributes and selects the first one. Process
 * reads the filled-in attribute into properties and merges them into each matching product,
 * replacing old entries that have the same attribute id. The IsRefresh flag turns off automatic
 * loading and selection while DeserializeObject rebuilds the state synchronously from saved JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Ali.Controls;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class AlterProductPropertiesProcessor : BatchEditBase.ProcessorBase<PropertiesInfo, ProductAttributeArgument>
    {
        public AlterProductPropertiesProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }
        public override string Title
        {
            get { return "修改指定属性(将覆盖旧的属性值)"; }
        }
        private readonly OnlineShop _currentShop;

        public override string DataTemplateKey
        {
            get
            {
                return "AlterProductPropertiesProcessor";
            }
        }

        protected override ProductAttributeArgument GetArgumentDefault()
        {
            return new ProductAttributeArgument(_currentShop);
        }

        /// <summary>
        /// Products in another category, and every product when the argument is null, are returned
        /// unchanged.
        /// </summary>
        protected override PropertiesInfo Process(PropertiesInfo value, ProductAttributeArgument argument)
        {
            if (argument != null && value.CategoryId == argument.SelectedCategoryId)
            {
                // The cast yields null for attributes that are not input-style; those skip the
                // unit handling below and are read as they are.
                var attribute = argument.SelectedAttribute as AliProductAttribute2ForInput;
                var originalValue = attribute?.Value;
                // When the user chose only a unit and left the value blank, the product's existing
                // value is reused so that only the unit changes. For example, an old AttrValue "12
                // cm" splits into "12" and "cm", and "12" is then read with the newly selected
                // unit; a value that does not split into exactly two parts stays blank.
                if (attribute != null && string.IsNullOrWhiteSpace(attribute.Value) && attribute.SelectedUnit != null)
                {
                    var prop = value.ProductProperties?.FirstOrDefault(t => t.AttrId == attribute.Id);
                    if (prop != null && !string.IsNullOrWhiteSpace(prop.AttrValue))
                    {
                        var ls = prop.AttrValue?.Split(' ');
                        if (ls != null && ls.Length == 2)
                        {
                            // This writes to the shared argument object, so the original value is
                            // put back once this product's properties have been read.
                            attribute.Value = ls[0];
                        }
                    }
                    argument.SelectedAttribute = attribute;
                }
                // The properties produced here are what gets written to this product.
                var newproperties = argument.SelectedAttribute.Read();
                if (attribute != null)
                {
                    attribute.Value = originalValue;
                }
                // Merge: keep the product's existing properties, remove each one whose AttrId
                // appears among the new properties, then append the new ones. A product holding
                // attributes 3 and 5 that is given new entries for 5 ends with 3 followed by the
                // new entries for 5.
                var ps = new List<AliProductProperty>();
                if (value.ProductProperties != null)
                {
                    ps.AddRange(value.ProductProperties);
                    ps.RemoveAll(p => newproperties.Contains(p2 => p2.AttrId == p.AttrId));
                }
                ps.AddRange(newproperties);
                // A new read-only collection is assigned instead of editing the old one.
                value.ProductProperties = new ReadOnlyCollection<AliProductProperty>(ps);
            }
            return value;
        }


        /// <summary>
        /// Builds a fresh argument but keeps the selected category. Because IsRefresh starts true,
        /// assigning the category reloads the attribute list and selects the first attribute again,
        /// so values entered earlier are dropped.
        /// </summary>
        public override void ResetArgument()
        {
            var newargument = new ProductAttributeArgument(_currentShop);
            newargument.SelectedCategoryId = this.Argument.SelectedCategoryId;
            this.Argument = newargument;
        }
    }

    /// <summary>
    /// Holds the category selection, the loaded attribute list and the selected attribute; the
    /// loading flag lets a bound view show progress while attributes are being fetched.
    /// </summary>
    class ProductAttributeArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {


        private long? _selectedCategoryId;
        private AliProductAttribute2 _selectedAttribute;
        private bool _isLoadAttributeList;
        private ReadOnlyCollection<AliProductAttribute2> _attributeList;
        /// <summary>
        /// When true, changing the category starts an attribute load and replacing the list selects
        /// its first entry; DeserializeObject turns it off while it sets these values itself.
        /// </summary>
        public bool IsRefresh = true;

        public ProductAttributeArgument(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this.CurrentShop = currentShop;
        }


        public OnlineShop CurrentShop
        {
            get;
            private set;
        }

        public long? SelectedCategoryId
        {
            get { return _selectedCategoryId; }
            // Each real change raises a notification and, while IsRefresh is on, starts a new
            // attribute load.
            set
            {
                if (_selectedCategoryId != value)
                {
                    _selectedCategoryId = value;
                    OnPropertyChanged("SelectedCategoryId");
                    if (IsRefresh)
                    {
                        BeginLoadAttribute();
                    }
                }
            }
        }

        private void BeginLoadAttribute()
        {
            // Null and non-positive ids both fail this lifted comparison, so they clear the list
            // instead of starting a load.
            if (this.SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                //NOTE:为了调用上的流畅性，这里采用多线程访问数据，以免影响用户体验
                ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes, this.SelectedCategoryId.Value, false, true, EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }
        /// <summary>
        /// The tag carries the category id the load started with. If the user has picked another
        /// category since then, this stale result is ignored and the loading flag is left to the
        /// newer request.
        /// </summary>
        private void EndLoadAttribute(ThreadProxyCallbackResult result)
        {
            var sID = (long)result.Tag;
            if (sID == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                // On failure the list is cleared and the error message is shown to the user.
                if (result.HasError)
                {
                    this.AttributeList = null;
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // SKU attributes are filtered out, so they can never be chosen here; a result
                    // that is not an attribute array clears the list.
                    if (result.Result is AliProductAttribute2[] attrlist)
                        this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(attrlist.Where(attr => !(attr is AliProductAttribute2ForSku)).ToArray());
                    else
                        this.AttributeList = null;
                }
            }
        }

        public AliProductAttribute2 SelectedAttribute
        {
            get { return _selectedAttribute; }
            set
            {
                if (_selectedAttribute != value)
                {
                    _selectedAttribute = value;
                    OnPropertyChanged("SelectedAttribute");
                }
            }
        }

        public bool IsLoadAttributeList
        {
            get { return _isLoadAttributeList; }
            set
            {
                if (_isLoadAttributeList != value)
                {
                    _isLoadAttributeList = value;
                    OnPropertyChanged("IsLoadAttributeList");
                }
            }
        }

        /// <summary>
        /// Set only inside this class. While IsRefresh is on, a new list selects its first
        /// attribute, or nothing when the list is null.
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2> AttributeList
        {
            get { return _attributeList; }
            private set
            {
                if (_attributeList != value)
                {
                    _attributeList = value;
                    OnPropertyChanged("AttributeList");
                    if (IsRefresh)
                    {
                        if (value != null)
                        {
                            this.SelectedAttribute = _attributeList.FirstOrDefault();
                        }
                        else
                        {
                            SelectedAttribute = null;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Joins the messages for the category, the attribute and the attribute's own input,
        /// skipping blank ones, so the argument is valid only when all three checks pass.
        /// </summary>
        public string Error
        {
            get
            {
                var errors = new string[] { this["SelectedCategoryId"],
                                            this["SelectedAttribute"],
                                            this["SelectedAttributeValue"] };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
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
                    // This key is not a property of the class; it forwards the selected
                    // attribute's own Error text, so input errors inside the attribute show up in
                    // Error.
                    case "SelectedAttributeValue":
                        if (this.SelectedAttribute != null)
                        {
                            return this.SelectedAttribute.Error;
                        }
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a summary from the selected attribute's properties, one group per AttrId, such as
        /// "Color:Red,Blue; Size:M". The group name comes from the first entry's attribute
        /// DisplayName, or its numeric AttrId when there is none. Values come from AttributeValue,
        /// skipping those marked IsOther, or from the raw AttrValue text when no AttributeValue is
        /// set.
        /// </summary>
        public override string ToString()
        {
            if (SelectedAttribute != null)
            {
                var properties = SelectedAttribute.Read();

                var lstDescription = new List<string>();
                var fs = ":";

                foreach (var pGroup in from prop in properties
                                       group prop by prop.AttrId into pg
                                       select pg)
                {
                    var attrName = string.Empty;
                    var values = new List<string>();
                    foreach (var prop in pGroup)
                    {
                        if (string.IsNullOrEmpty(attrName))
                        {
                            if (prop.Attribute != null)
                            {
                                attrName = prop.Attribute.DisplayName;
                            }
                            else
                            {
                                attrName = prop.AttrId.ToString();
                            }
                        }

                        if (prop.AttributeValue != null)
                        {
                            if (!(prop.AttributeValue.IsOther))
                            {
                                values.Add(prop.AttributeValue.ToString());
                            }
                        }
                        else
                        {
                            values.Add(prop.AttrValue);
                        }
                    }
                    lstDescription.Add(attrName + fs + string.Join(",", values));
                }
                return string.Join("; ", lstDescription);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Saves the properties of every attribute in AttributeList, not only the selected one,
        /// together with the category and the selected attribute id; AttributeList and
        /// SelectedAttribute must both be set before this is called.
        /// </summary>
        public override string SerializeObject()
        {
            var ps = new List<AliProductProperty>();
            foreach (var item in AttributeList)
            {
                ps.AddRange(item.Read());
            }
            var state = new
            {
                SelectedCategoryId,
                AliProductPropertylist = new System.Collections.ArrayList(),
                SelectedAttributeId = this.SelectedAttribute.Id
            };
            foreach (var item in ps)
            {
                // These lower-case keys are the ones DeserializeObject reads back.
                state.AliProductPropertylist.Add(new
                {
                    attrId = item.AttrId,
                    attrValueId = item.AttrValueId,
                    attrValue = item.AttrValue,
                    attrValueEnd = item.AttrValueEnd,
                    attrValueStart = item.AttrValueStart,
                    attrValueUnit = item.AttrValueUnit
                });
            }
            return base.SerializeObject(state);
        }

        /// <summary>
        /// Restores the state synchronously. IsRefresh goes off first, so setting the category
        /// starts no background load and setting the list selects nothing; the method then loads
        /// the attributes, binds the saved values, selects the saved attribute and turns IsRefresh
        /// back on at the end.
        /// </summary>
        public override void DeserializeObject(string Data)
        {
            this.IsRefresh = false;
            var json = Newtonsoft.Json.Linq.JObject.Parse(Data);
            SelectedCategoryId = json.Value<long>("SelectedCategoryId");
            var SelectedAttributeId = json.Value<long>("SelectedAttributeId");
            // This is the same call and the same SKU filter as the asynchronous load, but run
            // directly so the list is ready before binding.
            var attrList = ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes(SelectedCategoryId.Value, false, true);
            this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(attrList.Where(attr => !(attr is AliProductAttribute2ForSku)).ToArray());

            var ps = json.Value<Newtonsoft.Json.Linq.JArray>("AliProductPropertylist");
            var lstProperties = new List<AliProductProperty>();
            foreach (var item in ps)
            {
                // A blank attrValueId marks free text, which is stored with the text constructor;
                // otherwise the id constructor is used, and a null id becomes 0.
                if (string.IsNullOrWhiteSpace(item.Value<string>("attrValueId")))
                {
                    lstProperties.Add(new AliProductProperty(item.Value<long>("attrId"), item.Value<string>("attrValue")) { AttrValueEnd = item.Value<string>("attrValueEnd"), AttrValueStart = item.Value<string>("attrValueStart"), AttrValueUnit = item.Value<string>("attrValueUnit") });
                }
                else
                {
                    lstProperties.Add(new AliProductProperty(item.Value<long>("attrId"), item.Value<long?>("attrValueId").GetValueOrDefault()) { AttrValueEnd = item.Value<string>("attrValueEnd"), AttrValueStart = item.Value<string>("attrValueStart"), AttrValueUnit = item.Value<string>("attrValueUnit") });
                }
            }
            // Each attribute is bound only to the saved entries with its own id; attributes with
            // no saved entries keep their defaults.
            foreach (var item in AttributeList)
            {
                if (lstProperties.FirstOrDefault(o => o.AttrId == item.Id) != null)
                {
                    item.Bind(lstProperties.Where(o => o.AttrId == item.Id).ToList());
                }
            }
            this.SelectedAttribute = AttributeList.FirstOrDefault(o => o.Id == SelectedAttributeId);
            // For a single-select attribute whose saved choice has sub-attributes, the children
            // are fetched for that choice's path, and only the first child is bound to its saved
            // entries.
            if (SelectedAttribute != null && SelectedAttribute.AttributeShowTypeValue == AliProductAttributeShowTypes.SelectSingle)
            {
                var attrForListBox = (AliProductAttribute2ForListBox)SelectedAttribute;
                if (attrForListBox != null && attrForListBox.SelectedItem != null)
                {
                    if (attrForListBox.SelectedItem.HasSubAttr)
                    {
                        attrForListBox.SelectedItem.ChildAttributes = new ReadOnlyCollection<AliProductAttribute2>(ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes(SelectedCategoryId.Value, ProductAttributeHelper.GetPathList(attrForListBox.SelectedItem), false, true));
                        if (LinqExtension.IsEmptyAndGreaterThanZero(attrForListBox.SelectedItem.ChildAttributes) && lstProperties.FirstOrDefault(o => o.AttrId == attrForListBox.SelectedItem.ChildAttributes[0].Id) != null)
                        {
                            attrForListBox.SelectedItem.ChildAttributes[0].Bind(lstProperties.Where(o => o.AttrId == attrForListBox.SelectedItem.ChildAttributes[0].Id).ToList());
                        }
                    }
                }

            }
            IsRefresh = true;
        }
    }
}
