/*
 * Lets the user design a SKU code template for a product and writes the resulting code into its
 * SKUs. The window creates a ViewModel that collects each distinct attribute, and each attribute's
 * distinct values, from the product's SKUs. The ViewModel proposes a default template of bracketed
 * attribute names and keeps a preview string in step with the template text. Label buttons insert
 * placeholders into the template box, check boxes choose which values take part, and edited values
 * replace the originals in the code. On OK, Perform runs through ThreadProxy while IsWaiting is
 * set, and the callback reports any error before closing the dialog.
 */
using JetBrains.Annotations;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// AutoBuildSkuCode.xaml 的交互逻辑
    /// </summary>
    public partial class AutoBuildSkuCode : BaseWindow
    {
        private readonly ViewModel _viewModel = null;

        public AutoBuildSkuCode([NotNull] AriseProduct product)
        {
            if (product == null) throw new ArgumentNullException("product");
            
            // The view model must exist before InitializeComponent so the XAML bindings resolve
            // against it from the start.
            DataContext = _viewModel = new ViewModel(product);

            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // IsWaiting is raised before the background call and lowered only in DefaultCallBack,
            // so the two must stay paired.
            _viewModel.IsWaiting = true;
            ThreadProxy.Execute(_viewModel.Perform,DefaultCallBack);
        }

        /// <summary>
        /// DialogResult is set to true even when Perform failed, so the caller cannot tell success
        /// from failure by the dialog result alone; the error is only shown in a message box.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }

            DialogResult = true;
        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false, and SkuCode values
        /// are not touched because Perform never ran.
        /// </summary>
        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Holds the template, the preview and the attribute choices, and fills each SKU's SkuCode
        /// in Perform. Attributes must be built before Generate, Labels and ExampleCtion run,
        /// because all three read it.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged
        {
            private readonly ReadOnlyCollection<AriseProductSkuInfo> _productSkus = null;
            private readonly AriseProduct _product = null;
            private bool _trim = false;
            private string _example;
            private AttributeItem _attribute;
            private string _buildFormat;
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            private bool _isWaiting = false;
            private List<string> _labels;
            public ViewModel(AriseProduct product)
            {
                if (product == null) throw new ArgumentNullException("product");
                _product = product;
                _productSkus = product.ProductSkuInfos;
                
                // Attributes are merged across every SKU by the pair AttrName and AttrNameId, and
                // values within an attribute by AttrValueId and AttrValue. Two SKUs sharing "Red"
                // for the same colour attribute therefore yield one AttributeValueItem. Every
                // attribute created here gets at least one value.
                var attributes = new List<AttributeItem>();
                foreach (var sku in _productSkus)
                {
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var productProperty in sku.ProductPropertys)
                        {
                            AttributeItem attribute = null;
                            if (!attributes.Contains(i => i.Attribute.AttrName == productProperty.AttrName && productProperty.AttrNameId == i.Attribute.AttrNameId))
                            {
                                attribute = new AttributeItem(productProperty);
                                attributes.Add(attribute);
                            }
                            else
                            {
                                attribute = attributes.FirstOrDefault(i => i.Attribute.AttrName == productProperty.AttrName && productProperty.AttrNameId == i.Attribute.AttrNameId);
                            }
                            if (!attribute.AttributeValues.Contains(o => o.AttrValueId == productProperty.AttrValueId && o.AttrValue == productProperty.AttrValue))
                            {
                                attribute.AttributeValues.Add(new AttributeValueItem(productProperty));
                            }
                        }
                    }
                }
                // Whitespace stripping uses the same rule as the IsTrim setter. IsTrim starts
                // false, so on construction every value loses all whitespace, including inner
                // spaces: "Light Blue" becomes "LightBlue".
                Attributes = attributes.ToArray();
                if (!IsTrim && Attributes.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in Attributes)
                    {
                        foreach (var sItem in item.AttributeValues)
                        {
                            if (sItem.Value != null)
                            {
                                sItem.Value = System.Text.RegularExpressions.Regex.Replace(sItem.Value, @"\s", "");
                            }
                        }
                    }
                }

                // skuFormat is empty here, so BuildFormat always starts from the default produced
                // by Generate.
                var skuFormat = string.Empty;
                if (!string.IsNullOrWhiteSpace(skuFormat))
                    BuildFormat = skuFormat;
                else
                    Generate();

                // Labels lists each attribute name followed by the fixed counter label.
                // Label_MouseDown turns that fixed label into the "[1,3]" counter placeholder.
                Labels = new List<string>();
                if (Attributes?.Any() == true)
                {
                    foreach (var attr in Attributes)
                    {
                        Labels.Add(attr.Attribute.AttrName);
                    }
                }
                Labels.Add("自增编号");
                this.Attribute = Attributes.FirstOrDefault();
                // Runs last so the preview sees both the finished BuildFormat and the
                // whitespace-stripped values.
                ExampleCtion();
            }


            /// <summary>
            /// Applies the template to each SKU whose property values are all selected. A SKU with
            /// no properties counts as selected. Skipped SKUs keep their old SkuCode and do not use
            /// up a counter number, so numbering stays continuous over the chosen SKUs.
            /// </summary>
            internal void Perform()
            {
                var start = 0; string format;
                // Counter settings come from the first "[start,width]" token in the template; the
                // same start and width are then used for every such token.
                GrowId(BuildFormat, out start, out format);
                foreach (var sku in this._productSkus)
                {
                    var hasProperties = true;
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var property in sku.ProductPropertys)
                        {
                            // The lookups cannot miss, because Attributes was built from these
                            // same SKUs with the same matching keys.
                            if (!this.Attributes.First(a => a.Attribute.AttrNameId == property.AttrNameId && a.Attribute.AttrName == property.AttrName).AttributeValues.First(av => av.AttrValueId == property.AttrValueId && av.AttrValue == property.AttrValue).IsSelectItem)
                            {
                                hasProperties = false;
                                break;
                            }
                        }
                    }
                    if (hasProperties)
                    {
                        // Each SKU works on its own copy of the template, so the substitutions for
                        // one SKU never leak into the next.
                        var _buildFormat = this.BuildFormat;
                        this.saveBuildFormats();
                        if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var property in sku.ProductPropertys)
                            {
                                var func = this.Attributes.First(a => a.Attribute.AttrNameId == property.AttrNameId && a.Attribute.AttrName == property.AttrName);
                                var av = func.AttributeValues.First(o => o.AttrValueId == property.AttrValueId && o.AttrValue == property.AttrValue);
                                // With IsTrim on, the value is inserted as edited; with it off,
                                // only leading and trailing spaces are cut here, since inner
                                // spaces were already removed.
                                if (this.IsTrim)
                                {
                                    _buildFormat = _buildFormat.Replace(String.Format("[{0}]", func.Attribute.AttrName), av.Value);
                                }
                                else
                                {
                                    _buildFormat = _buildFormat.Replace(String.Format("[{0}]", func.Attribute.AttrName), av.Value.Trim());
                                }
                            }
                        }
                        ++start;
                        // For the template "Code-[1,3]", GrowId gives start 1 and format "000".
                        // The first chosen SKU increments start to 2 and receives 1 as "001", and
                        // the next receives "002".
                        _buildFormat = Regex.Replace(_buildFormat, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                        // Removes any bracketed placeholder left over without a hyphen inside,
                        // such as an attribute this SKU lacks. For "Code-[Color]-[Size]" and a SKU
                        // with only Color "Red", the result is "Code-Red-", keeping the dash.
                        sku.SkuCode = Regex.Replace(_buildFormat, @"\[[^\]-]+\]", "");
                    }
                }
            }

            /// <summary>
            /// Reads the counter token "[a,b]" into start = a and a numeric format of b zeros. For
            /// "[5,4]" that gives start 5 and format "0000". When the template has no such token,
            /// the match is empty, start stays 0 and format is "0".
            /// </summary>
            private void GrowId(string sku, out int start, out string format)
            {
                start = 0;
                int max = 0;

                var match = Regex.Match(sku, @"\[\d+,\d+\]");
                if (match != null)
                {
                    var matches = Regex.Matches(match.ToString(), @"\d+");

                    if (matches != null && matches.Count == 2)
                    {
                        int.TryParse(matches[0].ToString(), out start);
                        int.TryParse(matches[1].ToString(), out max);
                    }
                }
                format = "0";
                // The loop adds one zero per step after the first, so a width of 0 or 1 both give
                // "0".
                for (int i = 1; i < max; i++)
                {
                    format = string.Format(format + "{0}", "0");
                }
            }

            private void saveBuildFormats()
            {
            }

            public AttributeItem[] Attributes { get; private set; }

            /// <summary>
            /// Turning IsTrim off strips all whitespace from every value again. Turning it on does
            /// not restore values already stripped.
            /// </summary>
            public bool IsTrim
            {
                get { return _trim; }
                set
                {
                    if(_trim != value)
                    {
                        _trim = value;
                        OnPropertyChanged("IsTrim");
                        if (!IsTrim && Attributes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in Attributes)
                            {
                                foreach (var sItem in item.AttributeValues)
                                {
                                    if (sItem.Value != null)
                                    {
                                        sItem.Value = System.Text.RegularExpressions.Regex.Replace(sItem.Value, @"\s", "");
                                    }
                                }
                            }
                        }
                    }
                }
            }

            public string Example
            {
                get { return _example; }
                set
                {
                    if (_example != value)
                    {
                        _example = value;
                        OnPropertyChanged("Example");
                    }
                }
            }

            public AttributeItem Attribute
            {
                get { return _attribute; }
                set
                {
                    if (_attribute != value)
                    {
                        _attribute = value;
                        OnPropertyChanged("Attribute");
                    }
                }
            }

            public string BuildFormat
            {
                get { return _buildFormat; }
                set
                {
                    if (_buildFormat != value)
                    {
                        _buildFormat = value;
                        OnPropertyChanged("BuildFormat");
                    }
                }
            }

            /// <summary>
            /// The event is backed by a private delegate field so OnPropertyChanged can test it for
            /// subscribers before raising.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                    }
                }
            }

            public List<string> Labels
            {
                get { return _labels; }
                set
                {
                    if (_labels != value)
                    {
                        _labels = value;
                        OnPropertyChanged("Labels");
                    }
                }
            }

            /// <summary>
            /// Rebuilds the preview from BuildFormat. Counter tokens are replaced by start - 1 in
            /// the counter's format, and each attribute placeholder by the Value of that
            /// attribute's first value. Unlike Perform, it leaves any unmatched bracketed text in
            /// place.
            /// </summary>
            public void ExampleCtion()
            {
                Example = BuildFormat;
                var start = 0; string format;
                GrowId(Example, out start, out format);
                Example = Regex.Replace(Example, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                foreach (var item in Attributes)
                {
                    Example = Example.Replace(string.Format("[{0}]", item.Attribute.AttrName), item.AttributeValues.FirstOrDefault().Value);
                }
            }

            /// <summary>
            /// Resets BuildFormat to the generated default, discarding the user's edits to the
            /// template.
            /// </summary>
            public void Reduction()
            {
                Generate();
            }

            /// <summary>
            /// Builds "Code" followed by one "-[AttrName]" per attribute in discovery order. Colour
            /// and Size give "Code-[Color]-[Size]", and no attributes give just "Code".
            /// </summary>
            private void Generate()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Code");
                foreach (var item in Attributes)
                {
                    sb.Append("-");
                    sb.Append("[");
                    sb.Append(item.Attribute.AttrName);
                    sb.Append("]");
                }
                BuildFormat = sb.ToString();
            }
        }

        /// <summary>
        /// One distinct attribute together with the values found for it. Attribute keeps the first
        /// SKU property seen, and its AttrName forms the placeholder text.
        /// </summary>
        private class AttributeItem
        {
            public AttributeItem([NotNull] AriseProductProperty attribute)
            {
                if (attribute == null) throw new ArgumentNullException("attribute");
                
                Attribute = attribute;
                AttributeValues = new List<AttributeValueItem>();
            }
            public AriseProductProperty Attribute { get; private set; }

            public List<AttributeValueItem> AttributeValues { get; private set; }
        }

        /// <summary>
        /// One selectable value of an attribute. AttrValue and AttrValueId stay fixed as the keys
        /// that match SKU properties, while Value is the editable text inserted into the code and
        /// IsSelectItem decides whether SKUs using it get a code.
        /// </summary>
        private class AttributeValueItem : INotifyPropertyChanged, IDataErrorInfo
        {
            public AttributeValueItem([NotNull] AriseProductProperty property)
            {
                if (property == null) throw new ArgumentNullException("property");
                
                AttrValueId = property.AttrValueId;
                Value = AttrValue = property.AttrValue;
                AttrName = property.AttrName;
                AttrNameId = property.AttrNameId;
            }

            public long AttrValueId { get; private set; }
            public string AttrName { get; private set; }
            public long AttrNameId { get; private set; }

            public string AttrValue { get; private set; }
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            protected void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private string _value;
            public string Value
            {
                get { return _value; }
                set
                {
                    if (_value != value)
                    {
                        _value = value;
                        OnPropertyChanged("Value");
                    }
                }
            }

            /// <summary>
            /// Error returns the message for the Value column only. That message is empty unless
            /// Value is longer than 50 characters.
            /// </summary>
            public string Error
            {
                get { return string.Join("\r\n", new string[] { this["Value"], }); }
            }

            public string this[string columnName]
            {
                get
                {
                    if (columnName == "Value")
                    {
                        if(Value?.Length > 50)
                        {
                            return "自定义值不能超过50个字符";
                        }
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Values start selected, so by default every SKU receives a code.
            /// </summary>
            private bool _isSelectItem = true;
            public bool IsSelectItem
            {
                get { return _isSelectItem; }
                set
                {
                    if (_isSelectItem != value)
                    {
                        _isSelectItem = value;
                        OnPropertyChanged("IsSelectItem");
                    }
                }
            }
        }

        private void Reduction_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Reduction();
        }

        /// <summary>
        /// Both text boxes refresh the preview on every keystroke, so Example follows the template
        /// and value edits as they are typed.
        /// </summary>
        private void txtLabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.ExampleCtion();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.ExampleCtion();
        }

        private void Label_MouseDown(object sender, RoutedEventArgs e)
        {
            Button lb = (Button)sender;

            var label = lb.Tag as string;
            // The counter label becomes the placeholder "[1,3]": numbering starts at 1, three
            // digits wide.
            if (label == "自增编号")
            {
                label = "1,3";
            }
            // Replaces the current selection, or inserts at the caret when nothing is selected.
            txtLabel.SelectedText = "[" + label + "]";
        }

        /// <summary>
        /// The check box's Tag must carry the AttributeItem. Checked selects every value of that
        /// attribute, and unchecked or indeterminate clears them all.
        /// </summary>
        private void AllCheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox allCb = sender as CheckBox;
            foreach (var item in (allCb.Tag as AttributeItem).AttributeValues)
            {
                item.IsSelectItem = allCb.IsChecked == true ? true : false;
            }
        }
    }
}
