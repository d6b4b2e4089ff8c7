/*
 * Holds the category and attribute choice for a batch step, and raises change notifications so a
 * bound view can follow. Setting SelectedCategoryId starts a background attribute load through
 * ThreadProxy. EndLoadAttribute then publishes a list without image-type and SKU-type attributes,
 * and ignores replies for a category that is no longer selected. A new list fills
 * SelectedAttribute only when nothing is selected yet. ToString summarises the chosen attribute's
 * properties as text. IDataErrorInfo marks the category and the attribute as required.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class ProductAttributeArgument : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// The shop must not be null because BeginLoadAttribute creates the ProductCategoryBLL from
        /// it.
        /// </summary>
        public ProductAttributeArgument(JSON.GTA.Entity.OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw (new ArgumentNullException("currentShop"));
            }
            this.CurrentShop = currentShop;
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }
        private long? _selectedCategoryId;
        public long? SelectedCategoryId
        {
            get
            {
                return _selectedCategoryId;
            }
            // Each real change starts a new load. Assigning the same id again does nothing.
            set
            {
                if (this._selectedCategoryId != value)
                {
                    this._selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");
                    this.BeginLoadAttribute();
                }
            }
        }
        /// <summary>
        /// A null, zero or negative id fails the lifted &gt; 0 test, so the list and the loading
        /// flag are cleared without a query.
        /// </summary>
        private void BeginLoadAttribute()
        {
            if (this.SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                // The id goes in as the query argument and again as the Tag that EndLoadAttribute
                // checks on return.
                JSON.GTA.Utilities.ThreadProxy.Execute(JSON.GTA.Arise.BLL.ProductCategoryBLL.CreateInstance(this.CurrentShop).GetProductAttributes, this.SelectedCategoryId.Value, false, this.EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }
        private void EndLoadAttribute(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            // Only the reply for the current category is used. A reply for category 5 that arrives
            // after the user switched to 7 is dropped, and the loading flag stays set until the
            // reply for 7 arrives.
            if ((long)result.Tag == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                // On error the list is cleared and the error message is shown.
                if (result.HasError == true)
                {
                    this.AttributeList = null;
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // A result that is not a ProductAttr array becomes null through the as cast,
                    // and the list is cleared.
                    JSON.GTA.Arise.Entity.ProductAttr[] arr = result.Result as JSON.GTA.Arise.Entity.ProductAttr[];
                    if (arr != null)
                    {
                        this.AttributeList = new ReadOnlyCollection<JSON.GTA.Arise.Entity.ProductAttr>(arr.Where((JSON.GTA.Arise.Entity.ProductAttr o) =>
                        {
                            // Attributes of type ProductAttrNameForImg or ProductAttrNameForSku
                            // are excluded.
                            return !(o is JSON.GTA.Arise.Entity.ProductAttrNameForImg) && !(o is JSON.GTA.Arise.Entity.ProductAttrNameForSku);
                        }).ToList());
                    }
                    else
                    {
                        this.AttributeList = null;
                    }
                }
            }
        }
        private JSON.GTA.Arise.Entity.ProductAttr _selectedAttribute;
        public JSON.GTA.Arise.Entity.ProductAttr SelectedAttribute
        {
            get
            {
                return _selectedAttribute;
            }
            set
            {
                if (this._selectedAttribute != value)
                {
                    this._selectedAttribute = value;
                    this.OnPropertyChanged("SelectedAttribute");
                }
            }
        }
        private bool _isLoadAttributeList;
        public bool IsLoadAttributeList
        {
            get
            {
                return _isLoadAttributeList;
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
        private ReadOnlyCollection<JSON.GTA.Arise.Entity.ProductAttr> _attributeList;
        public ReadOnlyCollection<JSON.GTA.Arise.Entity.ProductAttr> AttributeList
        {
            get
            {
                return _attributeList;
            }
            private set
            {
                // A freshly built collection is always a new reference, so each load raises
                // AttributeList.
                if (this._attributeList != value)
                {
                    this._attributeList = value;
                    this.OnPropertyChanged("AttributeList");
                    // An existing selection is kept. An attribute chosen under one category stays
                    // selected after switching to another category or after the list is cleared.
                    // Only a null selection takes the first entry of the new list.
                    if (this.SelectedAttribute == null)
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
        /// <summary>
        /// Joins the non-blank messages with newlines. The SelectedAttributeValue key falls to the
        /// default case, so it never adds a message.
        /// </summary>
        public string Error
        {
            get
            {
                var items = new string[]
                            {
                                this["SelectedCategoryId"],
                                this["SelectedAttribute"],
                                this["SelectedAttributeValue"],
                            };
                return string.Join(Environment.NewLine, items.Where((e) => { return !string.IsNullOrWhiteSpace(e); }));
            }
        }
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        {
                            long n = 0;
                            // A null category fails the lifted comparison and is reported the same
                            // as zero.
                            return (this.SelectedCategoryId > n) ? string.Empty : "不能为空";
                        }
                    case "SelectedAttribute":
                        {
                            return (this.SelectedAttribute != null) ? string.Empty : "不能为空";
                        }

                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }
        /// <summary>
        /// Builds a summary from the selected attribute's properties, grouped by AttrName. Values
        /// in a group are joined with commas, and groups with "; ". For example, Color/Red,
        /// Color/Blue and Size/L give "Color:Red,Blue; Size:L". With nothing selected it returns an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            if (this.SelectedAttribute != null)
            {
                var list = this.SelectedAttribute.GetProperties().ToList();
                var propList = new List<string>();
                foreach (var item in list.GroupBy(prop => prop.AttrName))
                {
                    var key = item.Key;
                    var workStrList = new List<string>();
                    foreach (var i in item)
                    {
                        workStrList.Add(i.AttrValue);
                    }

                    propList.Add(key + ":" + string.Join(",", workStrList));
                }

                return string.Join("; ", propList);
            }

            return string.Empty;
        }
    }
}
