/*
 * Edits a product's list of custom name/value entries held in the CustomProperties dependency
 * property, which is treated as immutable. Each add, delete, clear or batch edit copies the
 * current ReadOnlyCollection into a List, changes the copy and writes a new collection back with
 * SetCurrentValue, so a binding on the property is kept. The batch edit turns the entries into
 * text for a BatchModifying dialog and parses the returned lines back into entries.
 * RepeatValidation then flags repeated names through each entry's NameList, and save and cancel
 * clicks are re-raised as public events for the host.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.ViewModel;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductCustomProperties.xaml 的交互逻辑
    /// </summary>
    public partial class ProductCustomProperties : UserControl
    {
        private ProductViewModel _viewModel;
        private bool isdiolg = false;
        private bool ishide = false;
        public ProductCustomProperties()
        {
            InitializeComponent();
        }

        public static DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel",
                                             typeof(Object), typeof(ProductCustomProperties),
                                             new PropertyMetadata(null, ViewModelPropertyChanged));
        public Object ViewModel
        {
            get { return GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Static dependency-property callback that forwards the new value to the instance method
        /// on the control that changed.
        /// </summary>
        private static void ViewModelPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ((ProductCustomProperties)o).ViewModelPropertyChanged(e.NewValue);
        }

        /// <summary>
        /// Only a ProductViewModel is kept; any other value, including null, leaves the previously
        /// stored view model in place.
        /// </summary>
        public void ViewModelPropertyChanged(object newValue)
        {
            if (newValue is ProductViewModel)
            {
                _viewModel = (ProductViewModel)newValue;
            }
        }
        /// <summary>
        /// Setting true shows the save and cancel buttons, but setting false does not hide them
        /// again; Ishide does the hiding.
        /// </summary>
        public bool Isdiolg
        {
            set
            {
                if (value)
                {
                    SaveBut.Visibility = Visibility.Visible;
                    CancelBut.Visibility = Visibility.Visible;
                }
                isdiolg = value;
            }
        }

        /// <summary>
        /// Hidden keeps the buttons' layout space, unlike Collapsed.
        /// </summary>
        public bool Ishide
        {
            set
            {
                if (value)
                {
                    SaveBut.Visibility = Visibility.Hidden;
                    CancelBut.Visibility = Visibility.Hidden;
                }
                ishide = value;
            }
        }
        public static readonly DependencyProperty CustomPropertiesProperty = DependencyProperty.Register("CustomProperties",
                                                                    typeof(ReadOnlyCollection<AliProductCustomProperty>), typeof(ProductCustomProperties));

        public ReadOnlyCollection<AliProductCustomProperty> CustomProperties
        {
            get { return (ReadOnlyCollection<AliProductCustomProperty>)GetValue(CustomPropertiesProperty); }
            set { SetValue(CustomPropertiesProperty, value); }
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.自定义属性行删除按钮);
            // The row's button Tag carries its entry; List.Remove drops only the first equal entry
            // and changes nothing if none matches.
            var selectItem = (sender as Button).Tag as AliProductCustomProperty;
            var customPropertie = new List<AliProductCustomProperty>(CustomProperties);
            customPropertie.Remove(selectItem);
            SetCurrentValue(CustomPropertiesProperty, new ReadOnlyCollection<AliProductCustomProperty>(customPropertie));
        }

        private void AddItem_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.自定义属性行新增按钮);
            // Unlike delete, this path tolerates a null CustomProperties and starts from an empty
            // list.
            var customPropertie = new List<AliProductCustomProperty>();
            if (CustomProperties != null)
            {
                customPropertie.AddRange(CustomProperties);
            }
            var newCustomPropertie = new AliProductCustomProperty();
            customPropertie.Add(newCustomPropertie);
            SetCurrentValue(CustomPropertiesProperty, new ReadOnlyCollection<AliProductCustomProperty>(customPropertie));
        }

        private void DelAllItem_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.自定义属性全删);
            if (CustomProperties == null)
            {
                return;
            }
            // After confirmation the property becomes an empty collection rather than null, so
            // later handlers still see a non-null value.
            if (MessageBoxHelper.ConfirmYesNo("确定清空当前产品的全部自定义属性？"))
            {
                var customPropertie = new List<AliProductCustomProperty>(CustomProperties);
                customPropertie.Clear();
                SetCurrentValue(CustomPropertiesProperty, new ReadOnlyCollection<AliProductCustomProperty>(customPropertie));
            }
        }
        /// <summary>
        /// Raised with the original button as sender so a hosting dialog can close or persist on
        /// its own terms.
        /// </summary>
        public event EventHandler<RoutedEventArgs> CustomAttrCancel_Click;
        public event EventHandler<RoutedEventArgs> CustomAttrSave_Click;
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (CustomAttrCancel_Click != null)
                CustomAttrCancel_Click(sender, e);
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (CustomAttrSave_Click != null)
                CustomAttrSave_Click(sender, e);
        }

        private void BatchModifying_Click(object sender, RoutedEventArgs e)
        {
            string ctext = string.Empty;
            BatchModifying batchModifyingdialog;
            if (CustomProperties != null)
            {
                // Reversing and then prepending each line rebuilds the text in original order; for
                // entries A=x and B=y the text grows "B：y\r\n", then "A：x\r\nB：y\r\n". Entries
                // whose name and value are both blank are left out.
                var nlist = CustomProperties.ToArray();
                Array.Reverse(nlist);
                foreach (var ins in nlist)
                {
                    if ((!string.IsNullOrWhiteSpace(ins.Name)) || (!string.IsNullOrWhiteSpace(ins.Value)))
                    {
                        ctext = ins.Name + "：" + ins.Value + "\r\n" + ctext;
                    }
                }
                batchModifyingdialog = new BatchModifying(CustomProperties == null ? 0 : CustomProperties.Count, ctext, false);
            }
            else
            {
                batchModifyingdialog = new BatchModifying(0, ctext, false);
            }
            if (batchModifyingdialog.ShowDialog() == true)
            {
                var tempList = new List<AliProductCustomProperty>();
                for (int i = 0; i < batchModifyingdialog.contentText.Length; i++)
                {
                    List<string> splist = new List<string>();
                    int start = 0, pos = 0;

                    // Splits at the first full-width colon, semicolon or ASCII colon only, so
                    // "Color:Red:Blue" gives name "Color" and value "Red:Blue", and "Color:" gives
                    // an empty value.
                    pos = batchModifyingdialog.contentText[i].IndexOfAny(new char[] { '：', ';', ':' }, start);
                    if (pos >= 0)
                    {
                        splist.Add(batchModifyingdialog.contentText[i].Substring(start, pos - start).Trim());
                        start = pos + 1;
                        splist.Add(batchModifyingdialog.contentText[i].Substring(start).Trim());
                    }
                    else
                    {
                        // Without a separator, the line is split on spaces and only the first two
                        // parts are used; any further parts are dropped.
                        var atts = batchModifyingdialog.contentText[i].SplitExt(" ");
                        if (atts.Count() > 1)
                        {
                            splist.Add(atts[0].Trim());
                            splist.Add(atts[1].Trim());
                        }
                        else
                        {
                            // A single word is kept untrimmed and becomes a name with an empty
                            // value below, unless it is blank.
                            splist.Add(batchModifyingdialog.contentText[i]);
                        }
                    }
                    var dialogresult = new AliProductCustomProperty();
                    // Two-part lines are added even when the name or value is empty.
                    if (splist.Count > 1)
                    {
                        dialogresult.Name = splist[0];
                        dialogresult.Value = splist[1];
                        tempList.Add(dialogresult);
                        // The collection is rebuilt from tempList alone, so the dialog's lines
                        // replace all existing entries; if no line yields an entry,
                        // CustomProperties is never set and the old entries remain.
                        SetCurrentValue(CustomPropertiesProperty, new ReadOnlyCollection<AliProductCustomProperty>(tempList));
                    }
                    else
                    {
                        if (!splist.Any(x => string.IsNullOrWhiteSpace(x)))
                        {
                            dialogresult.Name = splist[0];
                            dialogresult.Value = string.Empty;
                            tempList.Add(dialogresult);
                            SetCurrentValue(CustomPropertiesProperty, new ReadOnlyCollection<AliProductCustomProperty>(tempList));
                        }
                    }
                }
                // Re-run because the batch text can easily contain repeated names.
                RepeatValidation();

            }
        }
        /// <summary>
        /// Any text edit in a row re-checks duplicates across all entries.
        /// </summary>
        private void Textchanged_Click(object sender, TextChangedEventArgs e)
        {
            RepeatValidation();
        }

        /// <summary>
        /// 重复校验
        /// </summary>
        public void RepeatValidation()
        {
            if (CustomProperties != null)
            {
                var list = new List<string>();
                foreach (var item in CustomProperties)
                {
                    // Names are compared with ==, so matching is case-sensitive and null names
                    // count as equal to each other.
                    var count = CustomProperties.Where(s => s.Name == item.Name);
                    if (count != null && count.Count() > 1)
                    {
                        list.Add(item.Name);
                        // Only the second and later occurrences get the warning: for names A, B, A
                        // the first A is left unchanged, B is cleared and the second A is flagged.
                        // The first occurrence keeps whatever NameList it had before.
                        var nCount = list.Where(o => o == item.Name);
                        if (nCount != null && nCount.Count() > 1)
                        {
                            item.NameList = "属性值重复，请重新输入！";
                        }
                    }
                    else
                    {
                        // Clearing here removes an earlier warning once a name becomes unique.
                        item.NameList = null;
                    }
                }
            }
        }
    }
}
