/*
 * Shows a dialog that builds seller SKU codes for a TikTok product from a pattern the user can
 * edit. The nested ViewModel gathers the distinct sale attributes and values from every SKU and
 * offers a default pattern such as "Code-[Color]-[Size]". It keeps a preview string in step as the
 * pattern changes. Bracketed attribute names are replaced by each SKU's value, and a
 * "[start,width]" token is replaced by a zero-padded running number. On OK, Perform writes
 * SellerSku for each SKU whose values are all still selected, while the window tracks the wait
 * state and reports any error.
 */
namespace JSON.GTA.TikTok.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using JSON.GTA.TikTok.Entity;
    using JSON.GTA.TikTok.BLL;
    using JSON.GTA.Controls;
    using JSON.GTA.ControlLibrary;

    using System.Text.RegularExpressions;
    using JSON.GTA.Utilities;
    using System.ComponentModel;


    /// <summary>
    /// AutoBuildSkuCode.xaml 的交互逻辑
    /// </summary>
    public partial class AutoBuildSkuCode : BaseWindow
    {
        /// <summary>
        /// Holds the view model that is also the window's DataContext; every handler below forwards
        /// to it.
        /// </summary>
        private readonly ViewModel _viewModel;

        public AutoBuildSkuCode(TikTokProductInfo product)
        {
            if (product == null) { throw new ArgumentNullException("product"); }

            // _viewModel is assigned before InitializeComponent, so any handler raised while the
            // XAML loads already has a view model to call.
            this.DataContext = this._viewModel = new ViewModel(product);

            InitializeComponent();
        }


        /// <summary>
        /// OK按钮单击事件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Raises IsWaiting so bound controls can show the busy state while Perform runs
            // through ThreadProxy.
            this._viewModel.IsWaiting = true;

            // Perform is passed as the work and the lambda as the completion callback, which
            // receives a result carrying HasError and Error.
            ThreadProxy.Execute(_viewModel.Perform,
                (result) =>
                {
                    this._viewModel.IsWaiting = false;

                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }

                    
                    // Runs whether or not an error message was shown, so the dialog ends with a
                    // true result in both cases.
                    DialogResult = true;
                }, null);
        }

        /// <summary>
        /// 取消按钮单击事件
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Reduction_Click(object sender, RoutedEventArgs e)
        {
            // Discards the user's edits to the pattern and rebuilds the default one.
            this._viewModel.Reduction();
        }

        private void txtLabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Recomputes the preview from the current BuildFormat whenever the pattern text
            // changes.
            this._viewModel.ExampleCtion();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same preview refresh as txtLabel_TextChanged, for the other text box wired to this
            // handler.
            this._viewModel.ExampleCtion();
        }

        private void AllCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Tag is expected to carry the AttributeItem whose values this checkbox toggles as a
            // group.
            CheckBox check= sender as CheckBox;

            foreach(var item in (check.Tag as AttributeItem).AttributeValues)
            {
                // An indeterminate (null) IsChecked counts as unchecked, so every value of the
                // attribute is deselected in that case.
                item.IsSelectItem = check.IsChecked==true;
            }
            
        }

        private void Label_MouseDown(object sender, RoutedEventArgs e)
        {
            // Tag holds one entry of Labels: an attribute name or the counter label added last.
            string value = (sender as Button).Tag as string;
            // The counter label becomes "[1,3]", which GrowId reads as start 1 and width 3, giving
            // 001, 002 and so on in Perform.
            if (value == "自增编号")
            {
                //自增编号自定义
                value = "1,3";
            }
            // The token replaces the current selection in txtLabel, or is inserted at the caret
            // when nothing is selected; a label "Color" inserts "[Color]".
            this.txtLabel.SelectedText = "[" + value + "]";
        }

        #region 内部类
        /// <summary>
        /// 视图模型
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// The product's SKU array; Perform writes SellerSku onto these objects.
            /// </summary>
            private readonly TikTokProductSku[] _productSkus;
            private readonly TikTokProductInfo _product;
            /// <summary>
            /// Backing field for IsTrim; it is false by default, so the constructor strips
            /// whitespace from values.
            /// </summary>
            private bool _trim;

            private string _example;
            private AttributeItem _attribute;

            /// <summary>
            /// Pattern text made of literal characters, "[AttributeName]" tokens and
            /// "[start,width]" counter tokens, of which GrowId reads only the first.
            /// </summary>
            private string _buildFormat;

            public ViewModel(TikTokProductInfo product)
            {
                if (product == null) { throw new ArgumentNullException("product"); }

                this._product = product;
                this._productSkus = product.SkuInfo;

                #region 构建属性信息
                // Attributes are de-duplicated by Name and Id together, values by ValueId and
                // ValueName together, so SKUs sharing a value such as Red contribute one entry.
                var attributes = new List<AttributeItem>();

                foreach (var sku in this._productSkus)
                {
                    if (sku.SalesAttributes.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var productProperty in sku.SalesAttributes)
                        {
                            AttributeItem attr = null;

                            if (!attributes.Contains(i => i.Attribute.Name == productProperty.Name && productProperty.Id == i.Attribute.Id))
                            {
                                // A new AttributeItem starts with an empty value list, so the
                                // check below always adds this first value; every attribute
                                // therefore ends with at least one value.
                                attr = new AttributeItem(productProperty);
                                attributes.Add(attr);
                            }
                            else
                            {
                                attr = attributes.FirstOrDefault(i => i.Attribute.Name == productProperty.Name && productProperty.Id == i.Attribute.Id);
                            }

                            if (!attr.AttributeValues.Contains(o => o.AttrValueId == productProperty.ValueId && o.AttrValue == productProperty.ValueName))
                            {
                                attr.AttributeValues.Add(new AttributeValueItem(productProperty));
                            }
                        }
                    }
                }

                this.Attributes = attributes.ToArray();

                // While IsTrim is false, all whitespace is removed from each display value, so "X
                // L" becomes "XL".
                if (!this.IsTrim && this.Attributes.IsEmptyAndGreaterThanZero())
                {
                    foreach (var attr in this.Attributes)
                    {
                        foreach (var o in attr.AttributeValues)
                        {
                            if (o.Value != null)
                            {
                                o.Value = Regex.Replace(o.Value, @"\s", "");
                            }
                        }
                    }
                }
                #endregion

                var formats = "";

                if (!string.IsNullOrWhiteSpace(formats))
                {
                    this.BuildFormat = formats;
                }
                else
                {
                    Generate();
                }

                // Labels lists each attribute name in the order of Attributes, followed by the
                // counter label.
                this.Labels = new List<string>();
                if (this.Attributes?.Any() == true)
                {
                    foreach (var attr in this.Attributes)
                    {
                        this.Labels.Add(attr.Attribute.Name);
                    }
                }
                this.Labels.Add("自增编号");

                // Preselects the first attribute, or null when the SKUs carry no sale attributes.
                this.Attribute = this.Attributes.FirstOrDefault();

                this.ExampleCtion();
            }

            /// <summary>
            /// Builds a preview by filling the pattern with the first value of each attribute.
            /// </summary>
            public void ExampleCtion()
            {
                this.Example = this.BuildFormat;

                string format;
                int start;
                // Reads start and width from the first counter token in the pattern.
                GrowId(this.Example, out start, out format);

                // Every counter token is replaced with start - 1 padded to the width; with no
                // counter token the format is "0" and nothing matches.
                this.Example = Regex.Replace(this.Example, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", (start - 1)));


                foreach (var attr in this.Attributes)
                {
                    // FirstOrDefault never yields null here, because each attribute got at least
                    // one value when it was created.
                    this.Example = this.Example.Replace(string.Format("[{0}]", attr.Attribute.Name), attr.AttributeValues.FirstOrDefault().Value);
                }
            }

            public void Reduction()
            {
                this.Generate();
            }

            /// <summary>
            /// Default pattern is "Code" followed by "-[Name]" for each attribute in order, so
            /// "Code-[Color]-[Size]"; with no attributes it is just "Code".
            /// </summary>
            private void Generate()
            {
                var sbFormat = new StringBuilder();
                sbFormat.Append("Code");
                foreach (var attr in this.Attributes)
                {
                    sbFormat.Append("-");
                    sbFormat.Append("[");
                    sbFormat.Append(attr.Attribute.Name);
                    sbFormat.Append("]");
                }
                this.BuildFormat = sbFormat.ToString();
            }

            public AttributeItem[] Attributes { get; private set; }

            public bool IsTrim
            {
                get { return this._trim; }
                set
                {
                    if (this._trim != value)
                    {
                        this._trim = value;
                        this.OnPropertyChanged("IsTrim");

                        // Clearing the flag strips whitespace from all values again, including
                        // user edits; setting it does not restore removed spaces.
                        if (!this.IsTrim && this.Attributes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var attr in this.Attributes)
                            {
                                foreach (var o in attr.AttributeValues)
                                {
                                    if (o.Value != null)
                                    {
                                        o.Value = Regex.Replace(o.Value, @"\s", "");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            public string Example
            {
                get { return this._example; }
                set
                {
                    if (this._example != value)
                    {
                        this._example = value;
                        this.OnPropertyChanged("Example");
                    }
                }
            }

            public AttributeItem Attribute
            {
                get { return this._attribute; }
                set
                {
                    if (this._attribute != value)
                    {
                        this._attribute = value;
                        this.OnPropertyChanged("Attribute");
                    }
                }
            }

            public string BuildFormat
            {
                get { return this._buildFormat; }
                set
                {
                    if (this._buildFormat != value)
                    {
                        this._buildFormat = value;
                        this.OnPropertyChanged("BuildFormat");
                    }
                }
            }

            [NonSerialized]
            #region INotifyPropertyChanged接口实现
            private PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// 属性更改事件
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }

            /// <summary>
            /// 属性更改事件通知
            /// </summary>
            /// <param name="propertyName">参数</param>
            protected void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null) { this._propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
            }
            #endregion


            private bool _isWaiting;

            /// <summary>
            /// 是否等待中
            /// </summary>
            public bool IsWaiting
            {
                get { return this._isWaiting; }
                set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private List<string> _labels;

            /// <summary>
            /// 自增值标签属性
            /// </summary>
            public List<String> Labels
            {
                get { return this._labels; }
                set
                {
                    if (this._labels != value)
                    {
                        this._labels = value;
                        this.OnPropertyChanged("Labels");
                    }
                }
            }

            /// <summary>
            /// 执行构建
            /// </summary>
            internal void Perform()
            {
                string format;
                int start;
                // start and format are read once, so the counter runs across all SKUs in one call.
                GrowId(this.BuildFormat, out start, out format);

                foreach (var sku in this._productSkus)
                {
                    // A SKU with no sale attributes counts as fully selected and still gets a
                    // code.
                    bool isSkuAllChecked = true;
                    if (sku.SalesAttributes.IsEmptyAndGreaterThanZero())
                    {
                        foreach(var property in sku.SalesAttributes)
                        {
                            // Both lookups use First, which finds a match because Attributes was
                            // built from these same SKUs; one deselected value skips the whole
                            // SKU.
                            if(!this.Attributes.First(a=>a.Attribute.Id==property.Id && a.Attribute.Name== property.Name).AttributeValues.First(av=>av.AttrValueId==property.ValueId && av.AttrValue==property.ValueName).IsSelectItem)
                            {
                                isSkuAllChecked = false;
                                break;
                            }
                        }
                    }

                    if (isSkuAllChecked)
                    {

                        // Each SKU starts again from the full pattern.
                        var sellerSku = this.BuildFormat;
                        this.saveBuildFormats();
                        if (sku.SalesAttributes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var property in sku.SalesAttributes)
                            {
                                var attr = this.Attributes.First(a => a.Attribute.Id == property.Id && a.Attribute.Name == property.Name);
                                var attrValue = attr.AttributeValues.First(av => av.AttrValueId == property.ValueId && av.AttrValue == property.ValueName);

                                // With IsTrim set, the value is used as stored; otherwise Trim
                                // removes leading and trailing spaces, and interior whitespace was
                                // already stripped while the flag was false.
                                if (this.IsTrim)
                                {
                                    sellerSku = sellerSku.Replace(string.Format("[{0}]", attr.Attribute.Name), attrValue.Value);
                                }
                                else
                                {
                                    sellerSku = sellerSku.Replace(string.Format("[{0}]", attr.Attribute.Name), attrValue.Value.Trim());
                                }
                            }
                        }

                        // start is bumped before start - 1 is formatted, so the first selected SKU
                        // gets the original start: "[1,3]" yields 001, then 002. Skipped SKUs
                        // consume no number.
                        start += 1;
                        // After the counter is filled in, the next step removes any bracket token
                        // still left, such as a name the SKU has no value for; tokens containing
                        // "-" or an inner "]" are kept.
                        sellerSku = Regex.Replace(sellerSku, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                        //去除剩余的标签
                        sku.SellerSku = Regex.Replace(sellerSku, @"\[[^\]-]+\]", "");
                    }
                   
                }
            }

            private void GrowId(string sku, out int start, out string format)
            {
                start = 0;
                var count = 0;
                // Regex.Match returns an unsuccessful match rather than null; its text is then
                // empty, no digits are found, and start and count stay 0.
                var m = Regex.Match(sku, @"\[\d+,\d+\]");
                if (m != null)
                {
                    var matches = Regex.Matches(m.ToString(), @"\d+");
                    if (matches != null && matches.Count == 2)
                    {
                        // TryParse leaves 0 when a number does not fit in an int.
                        int.TryParse(matches[0].ToString(), out start);
                        int.TryParse(matches[1].ToString(), out count);
                    }
                }

                // Builds one "0" per width digit, with a minimum of one: width 3 gives "000",
                // width 0 or 1 gives "0". A number longer than the width is printed in full.
                format = "0";
                for (var i = 1; i < count; i++)
                {
                    format = string.Format(format + "{0}", "0");
                }
            }

            private void saveBuildFormats()
            {
            }
        }
        /// <summary>
        /// 属性项集合
        /// </summary>
        private class AttributeItem
        {
            /// <summary>
            /// Groups the distinct values of one sale attribute; Attribute keeps the first
            /// TikTokSaleAttribute seen for that Name and Id.
            /// </summary>
            public AttributeItem(TikTokSaleAttribute attribute)
            {
                if (attribute == null) { throw new ArgumentNullException("attribute"); }

                this.Attribute = attribute;
                this.AttributeValues = new List<AttributeValueItem>();
            }
            public TikTokSaleAttribute Attribute { get; private set; }
            public List<AttributeValueItem> AttributeValues { get; private set; }
        }

        /// <summary>
        /// 属性值项
        /// </summary>
        private class AttributeValueItem : INotifyPropertyChanged, IDataErrorInfo
        {
            #region 构造方法
            /// <summary>
            /// 构造方法
            /// </summary>
            /// <param name="property">参数</param>
            /// <exception cref="ArgumentNullException">异常</exception>
            public AttributeValueItem(TikTokSaleAttribute property)
            {
                if (property == null) { throw new ArgumentNullException("property"); }

                this.AttrValueId = property.ValueId;
                // Value starts as the original ValueName and is the editable text used in codes;
                // AttrValue keeps the original, which is used for matching SKUs.
                this.Value = this.AttrValue= property.ValueName;
                this.AttrName = property.Name;
                this.AttrNameId = property.Id;
            }
            #endregion

            [NonSerialized]
            #region INotifyPropertyChanged接口实现
            private PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// 属性更改事件
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }

            /// <summary>
            /// 属性更改事件通知
            /// </summary>
            /// <param name="propertyName">参数</param>
            protected void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null) { this._propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
            }
            #endregion

            public string AttrValueId { get; private set; }
            public string AttrName { get; private set; }
            public string AttrNameId { get; private set; }
            public string AttrValue { get; private set;}

            private string _value;

            public string Value
            {
                get { return this._value; }
                set
                {
                    if (this._value != value)
                    {
                        this._value = value;
                        this.OnPropertyChanged("Value");
                    }
                }
            }

            /// <summary>
            /// Error reports only the Value check, so it is empty whenever Value is valid.
            /// </summary>
            public string Error { get { return string.Join("\r\n", new string[] { this["Value"] });} }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "Value")
                    {
                        // A null Value passes because the lifted comparison is false; more than 50
                        // characters yields the message.
                        if (this.Value?.Length > 50)
                        {
                            return "自定义值不能超过50个字符";
                        }
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// Every value starts selected, so Perform fills all SKUs unless the user unchecks
            /// some.
            /// </summary>
            private bool _isSelectItem = true;

            /// <summary>
            /// 是否选中
            /// </summary>
            public bool IsSelectItem
            {
                get { return this._isSelectItem; }
                set
                {
                    if (this._isSelectItem != value)
                    {
                        this._isSelectItem = value;
                        this.OnPropertyChanged("IsSelectItem");
                    }
                }
            }
        }
        #endregion
    }
}
