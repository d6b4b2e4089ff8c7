/*
 * Dialog that lets the user tick values for one SKU attribute, type in new values, and search the
 * lists, then writes the choice back into the ProductAttrNameForSku it was opened with. The window
 * builds a nested ViewModel from the attribute's Children and current SelecedItems. Checkable
 * ProductAttrValueSelected rows back one list, while the skuAttr1 control holds a second selection
 * that is mirrored in SelectItems1. Search text is kept in ScerText and applied by two
 * CollectionViewSource filters on each keystroke. ViewModel.IsSelected is raised during
 * programmatic updates so the selection handler restores skuAttr1 instead of recording the change.
 * Save copies the ticked values into ProductAttr.SelecedItems and closes with DialogResult true;
 * Cancel closes with false.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// SelectProductSkuAttr.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProductSkuAttr : BaseWindow
    {
        /// <summary>
        /// Also the DataContext, so bindings and the click handlers work on the same instance.
        /// </summary>
        private readonly ViewModel _viewModel;

        /// <summary>
        /// InitializeComponent must run before the ViewModel is built, because the ViewModel
        /// constructor writes to skuAttr1. IsSelectedOrInput, set by that constructor, picks which
        /// of the two grids is visible.
        /// </summary>
        public SelectProductSkuAttr(ProductAttrNameForSku productAttr)
        {
            InitializeComponent();
            this.Title = productAttr.Label;
            DataContext = _viewModel = new ViewModel(productAttr, this);
            if (_viewModel.IsSelectedOrInput)
            {
                this.selectOrInputGrid.Visibility = Visibility.Visible;
                this.selectedGrid.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.selectOrInputGrid.Visibility = Visibility.Collapsed;
                this.selectedGrid.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Adds the pieces typed in txtTag as new, unticked rows of SelectItems, but only while the
        /// view model's Error (the InputValue validation) is blank; otherwise that error is shown
        /// and nothing is added.
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrWhiteSpace(_viewModel.Error))
            { 
                // For example, "Red, Blue，Green\r\nBlack" yields Red, Blue, Green and Black, each
                // checked and added separately.
                var childsData = AddChilds(txtTag.Text);
                if (childsData!=null&&childsData.Count>0)
                {
                    for (int i = 0; i < childsData.Count; i++)
                    {
                        if (!string.IsNullOrWhiteSpace(childsData[i]))
                        {
                            // The duplicate test ignores case and surrounding spaces on the
                            // existing value, so "red" is rejected when "Red " is already listed;
                            // one message is shown per rejected piece.
                            if (!_viewModel.SelectItems.Contains(c => c.Value.Value.Trim().ToUpper() == childsData[i].ToUpper()))
                                _viewModel.SelectItems.Add(new ProductAttrValueSelected(new ProductAttrValue(childsData[i], true), false));
                            else
                                MessageBoxHelper.ShowMessage("已存在相同的（" + childsData[i] + "）,请不要重复添加！");
                        }
                        else
                        {
                            // Reached for each empty piece, so "a,,b" adds a and b and reports one
                            // empty value, and clicking Add with an empty box also lands here.
                            MessageBoxHelper.ShowMessage("不能添加空值");
                        }
                    }
                }
                // The box is cleared even when some pieces were rejected.
                txtTag.Text = string.Empty;
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.Error);
            }
        }

        /// <summary>
        /// Splits on CRLF, then on ASCII commas, then on full-width commas, trimming each piece;
        /// order is kept and empty pieces are kept.
        /// </summary>
        private List<string> AddChilds(string txtData)
        {
            List<string> addChild = new List<string>();
            // StringSplitOptions.None keeps empty entries, so "" gives one empty piece; a lone
            // "\n" is not a separator and stays inside a piece.
            var txtSplitData = txtData.Split(new[] { "\r\n" }, StringSplitOptions.None);
            if (txtSplitData.Length > 0 && txtSplitData != null)
            {
                for (int i = 0; i < txtSplitData.Length; i++)
                {
                    var enterChild = txtSplitData[i].Split(',');
                    for (int j = 0; j < enterChild.Length; j++)
                    {
                        // Full-width commas are split only after ASCII commas, so both separators
                        // may appear on one line.
                        if (enterChild[j].Contains("，"))
                        {
                            var ddChild = enterChild[j].Split('，');
                            foreach (var n in ddChild)
                            {
                                addChild.Add(n.Trim());
                            }
                        }
                        else
                        {
                            var c = enterChild[j];
                            addChild.Add(c.Trim());
                        }
                    }
                }
            }
            return addChild;
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and returns false to the
            // caller.
            DialogResult = false;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied into ProductAttr before the window closes, so the caller
            // reads the updated SelecedItems.
            _viewModel.Save();
            DialogResult = true;
        }
        /// <summary>
        /// With IsSelected false (a user change), applies the event's added or removed items to a
        /// copy of SelectItems1. With IsSelected true (during constructor setup or a filter
        /// refresh), pushes SelectItems1 back into skuAttr1 so the control's selection is restored.
        /// </summary>
        private void MultiListBox_Selected1(object sender, SelectionChangedEventArgs e)
        {
            if (!_viewModel.IsSelected)
            {
                // A new list is built so the SelectItems1 setter sees a different reference and
                // raises PropertyChanged; OfType also drops null entries left by the constructor.
                IList vs = _viewModel.SelectItems1.OfType<ProductAttrValue>().ToList();
                if (e.AddedItems.Count > 0)
                {
                    foreach (var add in e.AddedItems)
                    {
                        if (!vs.Contains(add))
                        {
                            vs.Add(add);
                        }
                    }
                }
                else if (e.RemovedItems.Count > 0)
                {
                    // Removals are applied only when the same event added nothing, because this
                    // sits in the else branch.
                    foreach (var add in e.RemovedItems)
                    {
                        vs.Remove(add);
                    }
                }
                _viewModel.SelectItems1 = vs;
            }
            else
            {
                skuAttr1.SelectedDatas = _viewModel.SelectItems1.OfType<ProductAttrValue>().ToList();
            }
        }
        /// <summary>
        /// Current search text, shared by both filters and set only in TextBox_TextChanged.
        /// </summary>
        private string ScerText;
        /// <summary>
        /// When ScerText is blank, Accepted is left at its default, so every row is shown.
        /// Otherwise the row's value must contain the text ignoring case: "bl" keeps Black and Blue
        /// but hides Red.
        /// </summary>
        private void FrequentlyShopsCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(ScerText))
            {
                if ((e.Item as ProductAttrValueSelected).Value.Value.ToLower().Contains(ScerText.ToLower()))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }
        private void FrequentlyShopsCollectionViewSource_Filter1(object sender, FilterEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(ScerText))
            {
                // Same rule as the other filter, but the item is matched through its ToString
                // text.
                if (e.Item.ToString().ToLower().Contains(ScerText.ToLower()))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }
        /// <summary>
        /// IsSelected is true only around the two refreshes, so selection events raised by
        /// refiltering restore skuAttr1 instead of changing SelectItems1. A missing resource or
        /// view is skipped through the null-conditional calls.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = (sender as TextBox);
            ScerText = txt.Text;
            _viewModel.IsSelected = true;
            (FindResource("FrequentlyShopsCollectionViewSource") as CollectionViewSource)?.View?.Refresh();
            (FindResource("FrequentlyShopsCollectionViewSource1") as CollectionViewSource)?.View?.Refresh();
            _viewModel.IsSelected = false;
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            var btn = (sender as ImageButton);
            var productAttrValue= btn.Tag as ProductAttrValue;
            // Toggles the flag on the ProductAttrValue stored in the button's Tag; a Tag of
            // another type gives a NullReferenceException here.
            productAttrValue.IsVisibility = !productAttrValue.IsVisibility;
        }

        /// <summary>
        /// Holds the lists and selection state for the dialog and validates InputValue through
        /// IDataErrorInfo.
        /// </summary>
        private class ViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            SelectProductSkuAttr Onwn;
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// Guard flag read by MultiListBox_Selected1; it raises no PropertyChanged.
            /// </summary>
            public bool IsSelected
            {
                get;set;
            }

            /// <summary>
            /// With Children S, M, L and SelecedItems M, XL, SelectItems becomes S unticked, M
            /// ticked, L unticked. SelectItems1 becomes [M, null], because XL has no matching
            /// child.
            /// </summary>
            public ViewModel(ProductAttrNameForSku productAttr,SelectProductSkuAttr onwn)
            {
                this.Onwn = onwn;
                this.ProductAttr = productAttr;
                if (productAttr.Children.IsEmptyAndGreaterThanZero())
                {
                    // Datas stays null when the IsEmptyAndGreaterThanZero check fails; later uses
                    // go through the same check or ?. for that case.
                    Datas = new ReadOnlyCollection<ProductAttrValue>(productAttr.Children);
                }
                IsSelectedOrInput = true;
                List<ProductAttrValueSelected> psv = new List<ProductAttrValueSelected>();
                if (Datas.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in Datas)
                    {
                        var isSelect = false;
                        // The match is exact and case-sensitive on Value.
                        if (productAttr.SelecedItems != null && productAttr.SelecedItems.Cast<string>().IsEmptyAndGreaterThanZero() && productAttr.SelecedItems.Cast<string>().Contains(o => o == item.Value))
                        {
                            isSelect = true;
                        }
                        psv.Add(new ProductAttrValueSelected(item, isSelect));
                    }
                }
                SelectItems = new ObservableCollection<ProductAttrValueSelected>(psv);
                List<ProductAttrValue> psv1 = new List<ProductAttrValue>();
                if (productAttr.SelecedItems != null && productAttr.SelecedItems.Cast<string>().IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in productAttr.SelecedItems?.Cast<string>())
                    {
                        // FirstOrDefault gives null when no child matches or Datas is null, so the
                        // list can hold nulls.
                        psv1.Add(Datas?.FirstOrDefault(o => o.Value == item));
                    }
                }
                SelectItems1 = psv1;
                // IsSelected wraps the assignment so the resulting selection event re-applies psv1
                // rather than being treated as a user change.
                IsSelected = true;
                onwn.skuAttr1.SelectedDatas = psv1;
                IsSelected = false;
            }

            /// <summary>
            /// Groups values by the text before the first ':'. Values without ':' go under "Other",
            /// and values containing '/' are left out. childs and each Value must be non-null.
            /// </summary>
            public void init(ProductAttrValue[] childs)
            {
                List<GroupChild> groupChilds = new List<GroupChild>();
                foreach (var item in childs)
                {
                    //如果值中还包含/,那么拆分没有意义，不用拆分
                    if (!item.Value.Contains("/"))
                    {
                        // "Size:XL" gives Name Size; "Red" gives one part and goes to Other;
                        // "a:b:c" gives Name a, and only the first two parts are stored.
                        var valueSplit = item.Value.Split(':');
                        if (valueSplit.Length > 1)
                        {
                            groupChilds.Add(new GroupChild()
                            {
                                Name = valueSplit[0],
                                Child = valueSplit[1],
                                SourceChild = item.Value
                            });
                        }
                        else
                        {
                            groupChilds.Add(new GroupChild()
                            {
                                Name = "Other",
                                Child = valueSplit[0],
                                SourceChild = item.Value
                            });
                        }

                    }
                }
                // Each key maps to the full original values in input order; Categorys is set
                // afterwards so its change notification sees Groups already filled.
                this.Groups = groupChilds.GroupBy(o => o.Name, s => s).ToDictionary(x=>x.Key,x=>x.ToArray().Select(s=>s.SourceChild).ToArray());
                this.Categorys = Groups.Select(s=>s.Key).ToArray();
            }
            public Dictionary<string, string[]> Groups
            {
                get;private set;
            }

            public ProductAttrNameForSku ProductAttr
            {
                get;
                private set;
            }

            string[] _categorys;
            public string[] Categorys
            {
                get { return _categorys; }
                set
                {
                    if (_categorys != value)
                    {
                        _categorys = value;
                        this.OnPropertyChanged("Categorys");
                    }
                }
            }

            string _selectCategory;
            public string SelectCategory
            {
                get { return _selectCategory; }
                set
                {
                    if (_selectCategory != value)
                    {
                        _selectCategory = value;
                        this.OnPropertyChanged("SelectCategory");
                        if (value!=null)
                        {
                            // Requires init to have run and the value to be a key of Groups,
                            // otherwise the lookup throws; setting null leaves GroupChilds
                            // unchanged.
                            this.GroupChilds = Groups[value];
                        }
                    }
                }
            }

            string[] _groupChilds;
            public string[] GroupChilds
            {
                get { return _groupChilds; }
                set
                {
                    if (_groupChilds != value)
                    {
                        _groupChilds = value;
                        this.OnPropertyChanged("GroupChilds");
                    }
                }
            }
            ReadOnlyCollection<ProductAttrValue> _datas;
            public ReadOnlyCollection<ProductAttrValue> Datas
            {
                get { return _datas; }
                set
                {
                    if (_datas != value)
                    {
                        _datas = value;
                        this.OnPropertyChanged("Datas");
                    }
                }
            }

            /// <summary>
            /// Like the other setters, this compares by reference, so editing the collection in
            /// place raises no SelectItems notification.
            /// </summary>
            ObservableCollection<ProductAttrValueSelected> _selectItems;
            public ObservableCollection<ProductAttrValueSelected> SelectItems
            {
                get { return _selectItems; }
                set
                {
                    if (_selectItems != value)
                    {
                        _selectItems = value;
                        this.OnPropertyChanged("SelectItems");
                    }
                }
            }
            /// <summary>
            /// Typed as IEnumerable because skuAttr1 works with a plain list; only a new reference
            /// raises PropertyChanged.
            /// </summary>
            IEnumerable _selectItems1;
            public IEnumerable SelectItems1
            {
                get { return _selectItems1; }
                set
                {
                    if (_selectItems1 != value)
                    {
                        _selectItems1 = value;
                        this.OnPropertyChanged("SelectItems1");
                    }
                }
            }
            string _inputValue;
            public string InputValue
            {
                get { return _inputValue; }
                set
                {
                    if (_inputValue != value)
                    {
                        _inputValue = value;
                        this.OnPropertyChanged("InputValue");
                    }
                }
            }

            public bool IsSelectedOrInput
            {
                get;set;
            }
            /// <summary>
            /// Joins the non-blank per-property messages with newlines; only InputValue is
            /// validated, so Error is empty unless it holds a forbidden character.
            /// </summary>
            public string Error
            {
                get
                {
                    return string.Join(Environment.NewLine, new string[]
                    {
                        this["InputValue"],
                    }.Where(t => !string.IsNullOrWhiteSpace(t)));
                }
            }
            public string this[string columnName]
            {
                get
                {
                    // Matches any of ~ ^ < > | or a double quote, so "a<b" fails and "a-b" passes.
                    Regex reg = new Regex(@"[~^<>|\""]+");
                    if (columnName == "InputValue" && this.InputValue != null && reg.IsMatch(this.InputValue))
                    {
                        return "规格属性值不能带特殊字符!";
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// 保存
            /// </summary>
            public void Save()
            {
                if (this.IsSelectedOrInput)
                {
                    // Ticked rows are written in list order and include values added through
                    // Add_Click; a null SelectItems writes null.
                    ProductAttr.SelecedItems = this.SelectItems?.Where(o => o.IsSelected)?.Select(o => o.Value.Value)?.ToArray();
                }
                else
                {
                    ProductAttr.SelecedItems = this.SelectItems?.OfType<ProductAttrValue>()?.Select(o => o.Value)?.ToArray();
                }
            }

            private class GroupChild
            {
                public string Name
                {
                    get; set;
                }

                public string Child
                {
                    get; set;
                }
                public string SourceChild
                {
                    get;set;
                }
            }
        }
    }

    /// <summary>
    /// Pairs a ProductAttrValue with a tick state that raises PropertyChanged, so list rows can
    /// bind to it.
    /// </summary>
    public class ProductAttrValueSelected : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
 
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ProductAttrValueSelected(ProductAttrValue value,bool isSelected)
        {
            this.Value = value;
            this.IsSelected = isSelected;
        }

        public ProductAttrValue Value
        {
            get;private set;
        }

        bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Notifies only on a real change, so assigning the current state raises nothing.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
    }
}
