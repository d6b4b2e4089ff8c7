/*
 * Holds the category and attribute choice for the clear-attribute step, and raises change
 * notifications so a bound view can follow. Setting SelectedCategoryId starts a background load of
 * that category's attributes through ThreadProxy. EndLoadAttribute then fills AttributeList
 * without image-type and SKU-type attributes. Every new list resets SelectedAttribute to its first
 * entry. IDataErrorInfo reports both choices as required until the category is positive and an
 * attribute is picked.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class EmptyProductAttributeArgument : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// The shop must not be null because BeginLoadAttribute builds the ProductCategoryBLL from
        /// it.
        /// </summary>
        public EmptyProductAttributeArgument(JSON.GTA.Entity.OnlineShop currentShop)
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
            // Each real change triggers a new load. Assigning the same id again does nothing.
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
        /// A null, zero or negative id fails the lifted &gt; 0 test, which clears the list and the
        /// loading flag instead of querying.
        /// </summary>
        private void BeginLoadAttribute()
        {
            if (this.SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                // The category id is passed twice: once as the query argument and once as the Tag
                // that EndLoadAttribute compares on return.
                JSON.GTA.Utilities.ThreadProxy.Execute(BLL.ProductCategoryBLL.CreateInstance(this.CurrentShop).GetProductAttributes, this.SelectedCategoryId.Value, false, this.EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }
        private void EndLoadAttribute(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            // Drops stale replies. If the category changes from 5 to 7 before the reply for 5
            // arrives, Tag 5 does not equal 7, so that result is ignored. The loading flag stays
            // set until the reply for 7 arrives.
            if ((long)result.Tag == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                // A failed load clears the list and shows the error message to the user.
                if (result.HasError == true)
                {
                    this.AttributeList = null;
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // If the result is not a ProductAttr array, the as cast gives null and the
                    // list is cleared.
                    JSON.GTA.Arise.Entity.ProductAttr[] arr = result.Result as JSON.GTA.Arise.Entity.ProductAttr[];
                    if (arr != null)
                    {
                        this.AttributeList = new ReadOnlyCollection<JSON.GTA.Arise.Entity.ProductAttr>(arr.Where((JSON.GTA.Arise.Entity.ProductAttr attr) =>
                        {
                            // Attributes of type ProductAttrNameForImg or ProductAttrNameForSku
                            // are left out of the choices.
                            return !(attr is JSON.GTA.Arise.Entity.ProductAttrNameForImg) && !(attr is JSON.GTA.Arise.Entity.ProductAttrNameForSku);
                        }).ToArray());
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
                // The comparison is by reference, so each freshly built collection counts as a
                // change.
                if (this._attributeList != value)
                {
                    this._attributeList = value;
                    this.OnPropertyChanged("AttributeList");
                    if (value != null)
                    {
                        // An empty list makes FirstOrDefault return null, so the selection is
                        // cleared.
                        this.SelectedAttribute = value.FirstOrDefault();
                    }
                    else
                    {
                        this.SelectedAttribute = null;
                    }
                }
            }
        }
        /// <summary>
        /// Joins the non-blank messages of both checks with newlines. It returns an empty string
        /// when both are valid.
        /// </summary>
        public string Error
        {
            get
            {
                var items = new string[]
                            {
                                this["SelectedCategoryId"],
                                this["SelectedAttribute"]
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
                            // A null category fails the lifted comparison, so it is reported the
                            // same as zero.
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
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
