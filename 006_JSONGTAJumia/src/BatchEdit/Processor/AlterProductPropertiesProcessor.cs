/*
 * Overwrites chosen attributes on products in one category. ProductAttributeArgument holds the
 * chosen category and attribute: setting the category starts a background load of that category's
 * attributes, the callback keeps only non-SKU attributes, and each new list auto-selects its first
 * entry. For products in the matching category, Process drops existing properties whose names the
 * selected attribute supplies and appends the new ones. ResetArgument builds a fresh argument for
 * the same category, which triggers a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.BatchEditBase;
using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;

using JSON.GTA.Jumia.BatchEdit.Model;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Jumia.BatchEdit.Processor
{
    /// <summary>
    /// 修改指定属性处理器
    /// </summary>
    class AlterProductPropertiesProcessor : ProcessorBase<PropertiesInfo, ProductAttributeArgument>
    {
        private readonly OnlineShop _currentShop;

        /// <summary>
        /// A shop is required because every argument instance is built with it.
        /// </summary>
        public AlterProductPropertiesProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
                throw new ArgumentNullException("currentShop");
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "修改指定属性(将覆盖旧的属性值)"; }
        }

        public override string DataTemplateKey
        {
            get { return "AlterProductPropertiesProcessor"; }
        }

        protected override ProductAttributeArgument GetArgumentDefault()
        {
            return new ProductAttributeArgument(_currentShop);
        }

        protected override PropertiesInfo Process(PropertiesInfo value, ProductAttributeArgument argument)
        {
            if (argument != null)
            {
                // Products of another category, or calls with no attribute chosen, are returned
                // unchanged.
                if (value.CategoryId == argument.SelectedCategoryId && argument.SelectedAttribute != null)
                {
                    IList<JumiaAttribute> list = argument.SelectedAttribute.GetProperties().ToList();
                    List<JumiaAttribute> properties = new List<JumiaAttribute>();
                    if (value.ProductProperties != null)
                    {
                        properties.AddRange(value.ProductProperties);
                        // Matching is by name: with old properties Color=Red and Size=M and new
                        // Color=Blue, the result is Size=M followed by Color=Blue.
                        properties.RemoveAll(p => list.Contains(p2 => p2.Name == p.Name));
                    }
                    properties.AddRange(list);
                    value.ProductProperties = properties.ToArray();
                }
            }
            return value;
        }

        /// <summary>
        /// Assigning the category to the new argument runs its setter, so attributes are loaded
        /// again and the previous attribute choice is dropped.
        /// </summary>
        public override void ResetArgument()
        {
            var arg = new ProductAttributeArgument(_currentShop);
            arg.SelectedCategoryId = Argument.SelectedCategoryId;

            Argument = arg;
        }
    }

    /// <summary>
    /// Bindable argument that raises PropertyChanged on each real change; IsLoadAttributeList is
    /// true while a load for the current category is pending.
    /// </summary>
    class ProductAttributeArgument : INotifyPropertyChanged, IDataErrorInfo
    {
        public ProductAttributeArgument(OnlineShop currentShop)
        {
            if (currentShop == null)
                throw new ArgumentNullException("currentShop");

            this.CurrentShop = currentShop;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public OnlineShop CurrentShop { get; private set; }

        private long? _selectedCategoryId;
        public long? SelectedCategoryId
        {
            get { return _selectedCategoryId; }
            // Only a real change raises the event and starts a load, so setting the same category
            // twice does not reload.
            set
            {
                if (this._selectedCategoryId != value)
                {
                    this._selectedCategoryId = value;
                    OnPropertyChanged("SelectedCategoryId");
                    this.BeginLoadAttribute();
                }
            }
        }

        private void BeginLoadAttribute()
        {
            // A null or non-positive id fails this comparison, which clears the list and the
            // loading flag instead of loading.
            if (SelectedCategoryId > 0)
            {
                IsLoadAttributeList = true;
                // The id is passed again as the last argument, and EndLoadAttribute reads it back
                // from Tag to spot stale results.
                ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(AppContext.CurrentShop).GetAttrs, SelectedCategoryId.Value, this.EndLoadAttribute, SelectedCategoryId.Value);
            }
            else
            {
                IsLoadAttributeList = false;
                this.AttributeList = null;
            }
        }

        private void EndLoadAttribute(ThreadProxyCallbackResult obj)
        {
            long tag = (long)obj.Tag;
            // A result for a category that is no longer selected is discarded, and the loading
            // flag is left to the newer request.
            if (tag == this.SelectedCategoryId)
            {
                IsLoadAttributeList = false;
                if (obj.HasError)
                {
                    this.AttributeList = null;
                    MessageBoxHelper.ShowMessage(obj.Error.Message);
                }
                else
                {
                    // A result that is not a ProductAttr array is treated as an empty list.
                    var models = obj.Result as ProductAttr[];
                    if (models == null)
                        models = new ProductAttr[0];
                    var attrs = new List<ProductAttr>();
                    foreach (var model in models)
                    {
                        //SKU 属性带有子SKU，这里只能批量修改产品父属性
                        if (!model.IsSku)
                            attrs.Add(model);
                    }
                    this.AttributeList = attrs;
                }
            }
        }

        private ProductAttr _selectedAttribute; //当前选择的属性
        public ProductAttr SelectedAttribute
        {
            get { return _selectedAttribute; }
            set
            {
                if (this._selectedAttribute != value)
                {
                    _selectedAttribute = value;
                    OnPropertyChanged("SelectedAttribute");
                }
            }
        }

        private bool _isLoadAttributeList;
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

        private List<ProductAttr> _attributeList; //所有所属分类的属性
        public List<ProductAttr> AttributeList
        {
            get { return _attributeList; }
            // Private, so the list changes only through loading. Each change resets
            // SelectedAttribute to the first entry, or to null for a null or empty list.
            private set
            {
                if (this._attributeList != value)
                {
                    _attributeList = value;
                    OnPropertyChanged("AttributeList");
                    if (value != null)
                        SelectedAttribute = value.FirstOrDefault();
                    else
                        SelectedAttribute = null;
                }
            }
        }

        /// <summary>
        /// Joins the non-blank messages for the three listed columns, one per line.
        /// </summary>
        public string Error
        {
            get
            {
                var properties = new[]
                {
                    this["SelectedCategoryId"],
                    this["SelectedAttribute"],
                    this["SelectedAttributeValue"]
                };
                return string.Join(Environment.NewLine, properties.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Summarizes the selected attribute's properties grouped by name. For example, Color=Red,
        /// Color=Blue and Size=M give "Color:Red,Blue; Size:M". With no attribute selected it
        /// returns an empty string.
        /// </summary>
        public override string ToString()
        {
            if (SelectedAttribute != null)
            {
                var props = SelectedAttribute.GetProperties().ToList();
                List<string> groups = new List<string>();

                string split = ":";
                foreach (var propsProp in props.GroupBy(prop => prop.Name))
                {
                    string name = string.Empty;
                    List<string> value = new List<string>();
                    foreach (var p in propsProp)
                    {
                        if (string.IsNullOrEmpty(name))
                            name = p.Name;
                        if (p.AttrValue != null)
                            value.Add(p.AttrValue);
                        else
                            value.Add(p.AttrValue);
                    }
                    groups.Add(name + split + string.Join(",", value));
                }
                return string.Join("; ", groups);
            }
            return string.Empty;
        }

    }
}
