/*
 * Removes one chosen attribute from the properties of products in a chosen category. Setting
 * SelectedCategoryId starts a background load of that category's attributes, EndLoadAttribute
 * fills AttributeList, and filling the list selects its first attribute. Validation through
 * IDataErrorInfo requires both a category and an attribute. Process then drops each property whose
 * AttrId equals the selected attribute's Id from products whose CategoryId matches. The argument
 * is saved as two ids and restored by a synchronous attribute load.
 */
using JSON.GTA.Ali;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Choice.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class EmptyProductPropertiesProcessor : ProcessorBase<PropertiesInfo, EmptyProductAttributeArgument>
    {
        /// <summary>
        /// Shop that GetArgumentDefault hands to each new argument so it can look up category
        /// attributes.
        /// </summary>
        private readonly OnlineShop _currentShop;

        public EmptyProductPropertiesProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }

            this._currentShop = currentShop;
        }

        public override string DataTemplateKey
        {
            get
            {
                return "EmptyProductPropertiesProcessor";
            }
        }

        public override string Title
        {
            get
            {
                return "清空指定属性值";
            }
        }

        protected override EmptyProductAttributeArgument GetArgumentDefault()
        {
            return new EmptyProductAttributeArgument(this._currentShop);
        }

        protected override PropertiesInfo Process(PropertiesInfo value, EmptyProductAttributeArgument argument)
        {
            EmptyProductAttributeArgument myArgument = argument;
            if (myArgument!=null)
            {
                // Products outside the selected category, and every product when the argument is
                // null, are returned unchanged.
                if (value.CategoryId==myArgument.SelectedCategoryId)
                {
                    List<AliProductProperty> productProperties = new List<AliProductProperty>();
                    // A matching product with null ProductProperties ends up with an empty
                    // collection rather than null.
                    if (value.ProductProperties!=null)
                    {
                        productProperties.AddRange(value.ProductProperties);
                        productProperties.RemoveAll(p => p.AttrId == myArgument.SelectedAttribute?.Id);
                    }
                    // The product is changed in place and the same object returned, with a new
                    // read-only collection replacing the old one.
                    value.ProductProperties = new ReadOnlyCollection<AliProductProperty>(productProperties);
                }
            }
            return value;
        }
    }

    class EmptyProductAttributeArgument : ProcessorConvert, System.ComponentModel.IDataErrorInfo,ISelectedCategoryIdArgument
    {
        long? _selectedCategoryId;
        /// <summary>
        /// Set only while DeserializeObject assigns SelectedCategoryId, so the setter does not
        /// start a background load alongside the synchronous load DeserializeObject does itself.
        /// </summary>
        bool IsBeginLoadAttribute = false;
        public EmptyProductAttributeArgument(OnlineShop currentShop)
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
            get
            {
                return this._selectedCategoryId;
            }
            set
            {
                if (_selectedCategoryId != value)
                {

                    _selectedCategoryId = value;
                    OnPropertyChanged("SelectedCategoryId");
                    if (!IsBeginLoadAttribute)//不是正在反序列化
                    {
                        this.BeginLoadAttribute();
                    }
                }
            }
        }

        void BeginLoadAttribute()
        {
            // Lifted comparison: null is not greater than zero, so a cleared category takes the
            // else branch and empties the list, which also clears SelectedAttribute.
            if (this.SelectedCategoryId > 0)
            {
                IsLoadAttributeList = true;
                // Runs GetProductAttributes(category, false, true) through ThreadProxy with the
                // category id as the tag, so EndLoadAttribute can tell which request answered.
                ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes, this.SelectedCategoryId.Value, false, true, this.EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }

        private void EndLoadAttribute(ThreadProxyCallbackResult result)
        {
            var id = (long)result.Tag;
            // Drops replies for a category that is no longer selected. Example: choosing category
            // 10 then 20 starts two loads; if the reply for 10 arrives last it is ignored, and
            // IsLoadAttributeList stays true until the reply for 20 arrives.
            if (id == this.SelectedCategoryId)
            {
                IsLoadAttributeList = false;
                if (result.HasError)
                {
                    AttributeList = null;
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else if (result.Result is AliProductAttribute2[])
                {
                    // SKU attributes (AliProductAttribute2ForSku) are left out, so only plain
                    // product attributes can be chosen.
                    AttributeList = new ReadOnlyCollection<AliProductAttribute2>((result.Result as AliProductAttribute2[]).Where(attr => !(attr is AliProductAttribute2ForSku))
                        .ToArray());
                }
                else
                {
                    AttributeList = null;
                }
            }
        }

        AliProductAttribute2 _selectedAttribute;
        bool _isLoadAttributeList = false;
        ReadOnlyCollection<AliProductAttribute2> _attributeList;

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
                    OnPropertyChanged("SelectedAttribute");
                }
            }
        }

        public bool IsLoadAttributeList
        {
            get
            {
                return _isLoadAttributeList;
            }
            set
            {
                if (_isLoadAttributeList != value)
                {
                    _isLoadAttributeList = value;
                    OnPropertyChanged("IsLoadAttributeList");
                }
            }
        }

        public ReadOnlyCollection<AliProductAttribute2> AttributeList
        {
            get
            {
                return _attributeList;
            }
            private set
            {
                if (_attributeList != value)
                {
                    // Each new list moves the selection to its first attribute, or to null for a
                    // null or empty list.
                    _attributeList = value;
                    OnPropertyChanged("AttributeList");
                    if (value!=null)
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

        public string Error
        {
            get
            {
                // Collects the indexer messages for both required members and joins the non-blank
                // ones with line breaks; an empty string means the argument is valid.
                string[] result = new string[] { this["SelectedCategoryId"], this["SelectedAttribute"] };
                return string.Join(Environment.NewLine, result.Where((e) => { return !string.IsNullOrWhiteSpace(e); }));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        // Written as a negation so that a null category, which makes the
                        // comparison false, is reported too.
                        if (!(this.SelectedCategoryId>0))
                        {
                            return "不能为空";
                        }
                        break;
                    case "SelectedAttribute":
                        if (this.SelectedAttribute==null)
                        {
                            return "不能为空";
                        }
                        break;
                }
                return string.Empty;
            }
        }

        public override string ToString()
        {
            // Builds text such as Color:Red,Blue; Size:L from the properties
            // SelectedAttribute.Read returns, one group per AttrId.
            if (this.SelectedAttribute!=null)
            {
                var props = SelectedAttribute.Read();
                List<string> data = new List<string>();
                var split = ":";
                foreach (var arr in props.GroupBy((prop) => { return prop.AttrId; }))
                {
                    string name = string.Empty;

                    List<string> attrValues = new List<string>();
                    foreach (AliProductProperty prop in arr)
                    {
                        if (string.IsNullOrEmpty(name))
                        {
                            // The group's name comes from its first property: the attribute's
                            // display name, or the AttrId itself when no attribute is attached.
                            if(prop.Attribute!=null)
                            {
                                name = prop.Attribute.DisplayName;
                            }
                            else
                            {
                                name = prop.AttrId.ToString();
                            }                            
                        }

                        // Values marked IsOther are left out; a property with no AttributeValue
                        // contributes its raw AttrValue string.
                        if (prop.AttributeValue != null)
                        {
                            if (!prop.AttributeValue.IsOther)
                            {
                                attrValues.Add(prop.AttributeValue.ToString());
                            }
                        }
                        else
                        {
                            attrValues.Add(prop.AttrValue);
                        }
                    }
                    data.Add(name + split + string.Join(",", attrValues));
                }
                return string.Join("; ", data);
            }
            return string.Empty;
        }

        public override string SerializeObject()
        {
            // Only the two ids are saved; the attribute list itself is reloaded on restore.
            var result = new
            {
                SelectedCategoryId = this.SelectedCategoryId,
                SelectedAttributeId = this.SelectedAttribute.Id
            };
            return base.SerializeObject(result);
        }

        public override void DeserializeObject(string Data)
        {
            var result = JObject.Parse(Data);
            IsBeginLoadAttribute = true;
            SelectedCategoryId = result.Value<long>("SelectedCategoryId");
            IsBeginLoadAttribute = false;
            var SelectedAttributeId = result.Value<long>("SelectedAttributeId");
            // Loads the attributes synchronously on the calling thread so the selection is
            // restored before DeserializeObject returns.
            var list = ProductCategoryBLL.CreateInstance(CurrentShop).GetProductAttributes(SelectedCategoryId.Value, false, true);
            // When the load returns null, AttributeList and SelectedAttribute keep their earlier
            // values.
            if (list!=null)
            {
                this.AttributeList = new ReadOnlyCollection<AliProductAttribute2>(list.Where(attr => !(attr is AliProductAttribute2ForSku))
                       .ToArray());

                // Setting AttributeList has already selected its first attribute. This replaces it
                // with the attribute of the saved id, or null if the reloaded list has none with
                // that id.
                this.SelectedAttribute = this.AttributeList.FirstOrDefault((o)=> { return o.Id == SelectedAttributeId; });
            }
        }
    }
}
