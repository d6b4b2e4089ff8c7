/*
 * Fills in the SkuCode of each SKU of a product from a template that the user edits in this
 * dialog. The nested ViewModel takes its attributes from the first SKU and collects each
 * attribute's distinct values from all SKUs. It builds a default template such as
 * "Code-[Color]-[Size]" and keeps Example as a preview of that template. Token buttons insert
 * bracketed placeholders into the template box, and checkboxes mark which values take part. OK
 * passes Perform to ThreadProxy.Execute; Perform writes SkuCode on each SKU whose values are all
 * selected. The whitespace option is read from and saved to SettingBLL under one key.
 */
using JSON.GTA.BLL;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using JSON.GTA.API;
using JSON.GTA.Utilities;

namespace JSON.GTA.Choice.Views
{
    public partial class AutoBuildSkuCode : BaseWindow
    {
        private readonly ViewModel _viewModel;

        public AutoBuildSkuCode(ChoiceProductInfo product)
        {
            if (product == null)
                throw new ArgumentNullException("product");

            // The view model is built and assigned before InitializeComponent, so TextChanged
            // handlers raised while the XAML loads already find _viewModel.
            this.DataContext = _viewModel = new ViewModel(product);
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // IsWaiting is raised before the work starts and cleared in DefaultCallBack; Perform
            // writes SkuCode straight onto the SKU objects of the product given to the
            // constructor.
            _viewModel.IsWaiting = true;
            ThreadProxy.Execute(_viewModel.Perform, DefaultCallBack, null);
        }

        /// <summary>
        /// Runs after Perform; an error is shown, but DialogResult is still set to true, so the
        /// dialog closes whether or not Perform failed.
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

        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Drops the user's edits to the template and rebuilds the default one from the attribute
        /// names.
        /// </summary>
        private void Reduction_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Reduction();
        }
        private void txtLabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.ExampleCtion();
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.ExampleCtion();
        }

        /// <summary>
        /// The checkbox Tag carries the AttributeItem whose values all take the box's state; a null
        /// (indeterminate) IsChecked counts as unchecked.
        /// </summary>
        private void AllCheckBox_Click(object sender, RoutedEventArgs e)
        {
            var  checkbox = sender as CheckBox;
            foreach (var item in (checkbox.Tag as AttributeItem).AttributeValues)
            {
                item.IsSelectItem = checkbox.IsChecked == true;
            }
        }

        /// <summary>
        /// Inserts the button's Tag as a bracketed token at the caret, or over the selection, in
        /// txtLabel. The counter label becomes [1,3], which GrowId reads as start 1 and width 3,
        /// giving codes 001, 002 and so on.
        /// </summary>
        private void Label_MouseDown(object sender, RoutedEventArgs e)
        {
            var o = ((Button)sender).Tag as string;
            if (o == "自增编号")
            {
                o = "1,3";
            }
            txtLabel.SelectedText = "[" + o + "]";
        }

        
        class ViewModel : INotifyPropertyChanged
        {
            /// <summary>
            /// Same list object as product.SkuPriceList, so SkuCode values set by Perform land on
            /// the caller's product.
            /// </summary>
            private readonly IEnumerable<ChoiceProductSkuPrice> _productSkus;
            private readonly ChoiceProductInfo _product;
            /// <summary>
            /// Backs IsTrim; false, the default, means attribute values are stripped of all
            /// whitespace.
            /// </summary>
            private bool _trim;
            private string _buildFormat;
            private string _example;
            private AttributeItem _attribute;
            public ViewModel(ChoiceProductInfo product)
            {
                if (product == null)
                    throw new ArgumentNullException("product");

                _product = product;
                _productSkus = product.SkuPriceList;

                // Attributes is null until the first SKU fills it, so only the first SKU's
                // properties define the attributes. Every SKU, including the first, then adds its
                // values, skipping value ids already present.
                foreach (var item in _productSkus)
                {
                    if (Attributes == null)
                    {
                        var attris = new List<AttributeItem>();
                        for (var i = 0; i < item.SkuPropertyList.Count; i++)
                        {
                            if (item.SkuPropertyList[i].Attr != null)
                                attris.Add(new AttributeItem(item.SkuPropertyList[i].Attr));
                        }
                        if (attris.IsEmptyAndGreaterThanZero())
                            Attributes = attris.ToArray();
                    }
                    if (Attributes != null)
                    {
                        foreach (AliProductSkuProperty property in item.SkuPropertyList)
                        {
                            // Properties of later SKUs whose AttrId is not among the first SKU's
                            // attributes are ignored.
                            var attribute = Attributes.FirstOrDefault(a => a.Attribute.Id == property.AttrId);
                            if (attribute != null && attribute.AttributeValues.Contains(av=>av.AttrValueId == property.AttrValueId)==false)
                            {
                               attribute.AttributeValues.Add(new AttributeValueItem(property));
                            }
                           
                        }
                    }
                    else
                    {
                        // If the first SKU yields no attribute, the constructor stops here after
                        // the message, leaving BuildFormat, Labels and Attribute unset.
                        MessageBoxHelper.ShowDialogMessage("属性加载中，请稍后重试", null);
                        return;
                    }
                }

                // The saved setting is applied only when present; otherwise IsTrim keeps its
                // default false.
                var settinTrim = SettingBLL.CreateInstance().GetSetting(SettingKeys.ChoiceSkuCodeBuilderIsTrim);
                if (string.IsNullOrWhiteSpace(settinTrim) == false)
                {
                    IsTrim = settinTrim.ToBoolean() == true;
                }
               

                // Needed because the IsTrim setter strips whitespace only when the value changes,
                // and false over the default false is no change. For example, "Light Blue" becomes
                // "LightBlue".
                if (IsTrim == false && Attributes.IsEmptyAndGreaterThanZero())
                {
                    foreach (var atri in Attributes)
                    {
                        foreach (var atrv in atri.AttributeValues)
                        {
                            if (atrv.Value != null)
                                atrv.Value = Regex.Replace(atrv.Value, @"\s", "");
                        }
                    }
                }
                // The default template depends only on attribute names, not on the values just
                // processed.
                Generate();


                // Labels feed the token buttons: one per attribute DisplayName, with the counter
                // label always added last.
                Labels = new List<string>();
                if (Attributes?.Any() == true)
                {
                    foreach (var item in Attributes)
                    {
                        Labels.Add(item.Attribute.DisplayName);
                    }
                }
                Labels.Add("自增编号");

                // Starts on the first attribute, or null when there are none.
                Attribute = Attributes?.FirstOrDefault();

                ExampleCtion();

            }

            /// <summary>
            /// Builds the preview from BuildFormat. The counter token becomes start minus one with
            /// zero padding, so [1,3] shows 000, and each [NameCn] token becomes that attribute's
            /// first collected value. Unlike Perform, tokens that match nothing stay in the
            /// preview.
            /// </summary>
            public void ExampleCtion()
            {
                Example = BuildFormat;
                if (Example == null)
                    return;

                int i; string j;
                GrowId(Example, out i, out j);

                // Every counter token gets the same number, even if the tokens carry different
                // pairs, because GrowId parses only the first token.
                Example = Regex.Replace(Example, @"\[\d+,\d+\]", string.Format("{0:" + j + "}", i - 1));

                foreach (var item in Attributes ?? Enumerable.Empty<AttributeItem>())
                {
                    Example = Example.Replace(string.Format("[{0}]", item.Attribute.Names.NameCn), item.AttributeValues.FirstOrDefault().Value);
                }
            }

            public void Reduction()
            {
                Generate();

            }

            /// <summary>
            /// With attributes named Color and Size this yields "Code-[Color]-[Size]"; with none it
            /// yields just "Code".
            /// </summary>
            private void Generate()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Code");

                foreach (var attri in Attributes ?? Enumerable.Empty<AttributeItem>())
                {
                    sb.Append("-");
                    sb.Append("[");
                    sb.Append(attri.Attribute.Names.NameCn);
                    sb.Append("]");
                }

                BuildFormat = sb.ToString();
            }

            /// <summary>
            /// Null when the first SKU had no attribute; otherwise one entry per attribute of the
            /// first SKU, in that SKU's order.
            /// </summary>
            public AttributeItem[] Attributes { get; private set; }

            public bool IsTrim
            {
                get { return _trim; }
                set
                {
                    if (_trim != value)
                    {
                        _trim = value;

                        OnPropertyChanged("IsTrim");
                        // Turning the option off strips whitespace from the stored values at once;
                        // turning it back on does not restore whitespace already removed.
                        if (IsTrim == false && Attributes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var atri in Attributes)
                            {
                                foreach (var atrv in atri.AttributeValues)
                                {
                                    if (atrv.Value != null)
                                        atrv.Value = Regex.Replace(atrv.Value, @"\s", "");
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

            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private bool _isWaiting;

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

            private List<string> _labels;
            public List<string> Labels
            {
                get
                {
                    return _labels;
                }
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
            /// Codes SKUs in list order. A SKU is coded only if every one of its collected values
            /// is still selected, and skipped SKUs do not use up a number.
            /// </summary>
            internal void Perform()
            {
                int i; string j;
                // The start and padding format come from the first counter token; with no token,
                // start is 0 and the format is "0".
                GrowId(BuildFormat, out i, out j);
                foreach (var item in _productSkus)
                {
                    var c = true;
                    foreach (AliProductSkuProperty property in item.SkuPropertyList)
                    {
                        // A property whose attribute the constructor did not collect (absent from
                        // the first SKU) is skipped; values were collected from these same SKUs.
                        var attribute = Attributes.FirstOrDefault(a => a.Attribute.Id == property.AttrId);
                        if (attribute == null)
                            continue;
                        var attributevalue = attribute.AttributeValues.First(av => av.AttrValueId == property.AttrValueId);
                        if (attributevalue.IsSelectItem == false)
                        {
                            c = false;
                            break;
                        }
                    }

                    if (c)
                    {
                        var code = BuildFormat;
                        // Saves the IsTrim option once for each coded SKU, before that SKU's code
                        // is built.
                        saveBuildFormats();
                        foreach (AliProductSkuProperty property in item.SkuPropertyList)
                        {
                            var attribute = Attributes.FirstOrDefault(a => a.Attribute.Id == property.AttrId);
                            if (attribute == null)
                                continue;
                            var attributevalue = attribute.AttributeValues.First(av => av.AttrValueId == property.AttrValueId);

                            // With IsTrim on, the value is inserted as stored; with it off, the
                            // value is trimmed at both ends before insertion.
                            if (IsTrim == true)
                            {
                                code = code.Replace(string.Format("[{0}]", attribute.Attribute.Names.NameCn), attributevalue.Value);
                            }
                            else
                            {

                                code = code.Replace(string.Format("[{0}]", attribute.Attribute.Names.NameCn), attributevalue.Value.Trim());
                            }

                        }
                        // i is incremented before use and i - 1 is printed, so the first coded SKU
                        // gets start itself: with [1,3] the codes read 001, 002, 003.
                        i++;
                        code = System.Text.RegularExpressions.Regex.Replace(code, @"\[\d+,\d+\]", string.Format("{0:" + j + "}", i - 1));

                        // Removes any leftover bracketed token with no hyphen inside, such as a
                        // name that matched no attribute, so "Code-Red-[Weight]" becomes
                        // "Code-Red-".
                        item.SkuCode = System.Text.RegularExpressions.Regex.Replace(code, @"\[[^\]-]+\]", "");
                    }
                }
            }

            /// <summary>
            /// Regex.Match never returns null; with no match its text is empty, no digits are
            /// found, and start and the width stay 0. TryParse leaves 0 on overflow. The format is
            /// one zero per unit of width, at least one: [7,4] gives start 7 and "0000", so 7
            /// prints as 0007.
            /// </summary>
            private void GrowId(string sku, out int start, out string format)
            {
                start = 0;
                int length = 0;
                var m1 = Regex.Match(sku, @"\[\d+,\d+\]");

                if (m1 != null)
                {
                    var mc = Regex.Matches(m1.ToString(), @"\d+");
                    if (mc != null && mc.Count == 2)
                    {
                        int.TryParse(mc[0].ToString(), out start);
                        int.TryParse(mc[1].ToString(), out length);
                    }
                }

                format = "0";
                for (int i = 1; i < length; i++)
                {
                    format = string.Format(format + "{0}", "0");
                }
            }

            /// <summary>
            /// Only the IsTrim option is saved, under the key the constructor reads; the template
            /// itself is not saved.
            /// </summary>
            private void saveBuildFormats()
            {
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.ChoiceSkuCodeBuilderIsTrim, this.IsTrim.ToString());
            }
        }

        /// <summary>
        /// Pairs an attribute of the first SKU with the distinct values the ViewModel constructor
        /// collects for it from all SKUs.
        /// </summary>
        class AttributeItem
        {
            public AttributeItem(AliProductAttribute2 attribute)
            {
                if (attribute == null)
                    throw new ArgumentNullException("attribute");

                Attribute = attribute;

                AttributeValues = new List<AttributeValueItem>();
            }
            public AliProductAttribute2 Attribute { get; private set; }

            public List<AttributeValueItem> AttributeValues { get; private set; }
        }

        /// <summary>
        /// One selectable attribute value; IsSelectItem starts true, so every SKU is coded until
        /// some of its values are unchecked.
        /// </summary>
        class AttributeValueItem : INotifyPropertyChanged,IDataErrorInfo
        {
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            public AttributeValueItem(AliProductSkuProperty property)
            {
                if (property == null)
                    throw new ArgumentNullException("property");

                AttrValueId = property.AttrValueId;
                AttrValue = property.DisplayAttrValue;
                // Without a custom value, Value takes Names.NameEn and NameEn takes Names.NameCn;
                // with no AttrValue, both fall back to the id as text. A custom value always
                // becomes Value, while NameEn follows the same source rules.
                if (string.IsNullOrWhiteSpace(property.CustomAttrValue) == true)
                {
                    if (property.AttrValue != null)
                    {
                        Value = property.AttrValue.Names.NameEn;
                        NameEn = property.AttrValue.Names.NameCn;
                    }
                    else
                    {
                        Value = AttrValueId.ToString();
                        NameEn = AttrValueId.ToString();
                    }
                }
                else
                {
                    Value = property.CustomAttrValue;
                    if (property.AttrValue != null)
                        NameEn = property.AttrValue.Names.NameCn;
                    else
                        NameEn = AttrValueId.ToString();
                }
            }
            public Int64 AttrValueId { get; private set; }

            public string AttrValue { get; private set; }

            public string NameEn { get; private set; }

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

            /// <summary>
            /// Reports the single Value check; the result is empty while Value is within the limit.
            /// </summary>
            public string Error
            {
                get
                {
                    return string.Join("\r\n", new string[] { this["Value"] });
                }
            }

            /// <summary>
            /// A Value longer than 50 characters gets an error message; a null Value, or any other
            /// column, gives an empty string.
            /// </summary>
            public string this[string columnName]
            {
                get {
                    if (columnName == "Value")
                    {
                        if (Value?.Length>50)
                        {
                            return "自定义值不能超过50个字符";
                        }
                    }
                return string.Empty;
                }
            }
        }
    }
}
