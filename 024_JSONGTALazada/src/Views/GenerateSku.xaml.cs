/*
 * Builds seller SKU codes for a set of LazadaSkuPrice variants from a text template. The view
 * model groups the variants' attribute values by attribute position into MyClass entries, each
 * holding distinct MyClasss values, and derives a default template such as "[Color]-[Size]". The
 * template is kept in a per-shop file that is rewritten on every change. The window lets the user
 * insert label tokens or an auto-number token "[start,width]" into the template text. OK then
 * substitutes each non-online variant's attribute values and a running number into the template to
 * set its SellerSku.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// GenerateSku.xaml 的交互逻辑
    /// </summary>
    public partial class GenerateSku : BaseWindow
    {
        /// <summary>
        /// The same collection the view model edits; OK_Click reads it directly and Reduction_Click
        /// passes it back in.
        /// </summary>
        ReadOnlyCollection<LazadaSkuPrice> SkuPrices;

        GenerateSkuViewModel _viewModel;
        public GenerateSku(ReadOnlyCollection<LazadaSkuPrice> skuPrices)
        {
            InitializeComponent();
            SkuPrices = skuPrices;
            this.DataContext = _viewModel = new GenerateSkuViewModel(SkuPrices);
        }

        private void Reduction_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the attribute groups and regenerates the default template, which replaces
            // the current template and its saved file.
            _viewModel.conversionMyClass(SkuPrices);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // OK is called only if at least one variant is not online, since it skips online ones;
            // the dialog closes with true in either case.
            if (SkuPrices.FirstOrDefault(s => !s.IsOnlinePro) != null)
            {
               _viewModel.OK();
                MessageBoxHelper.ShowMessage("生成成功");
            }
            else { 
                MessageBoxHelper.ShowMessage("线上产品无法修改sku");
            }
            this.DialogResult = true;
        }

        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Type_nos_Click(object sender, RoutedEventArgs e)
        {
            // Copies the menu item's tag wrapped in brackets, the same token form that OK
            // replaces.
            var tyep = ((MenuItem)sender).Tag.ToString();
            ClipboardUtility.SetText(string.Format("[{0}]", tyep));
        }

        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var label = ((Label)sender).Tag.ToString();
            // This tag matches the label conversionMyClass appends to Labels; it inserts the
            // auto-number token, starting at 1 with four digits.
            if (label == "自增编号")
            {
                label = "[1,4]";
            }
            else
            {
                label = "[" + label + "]";
            }
            // Replaces the current selection in the template box, or inserts at the caret when
            // nothing is selected.
            txtSku.SelectedText = label;
        }
    }

    class GenerateSkuViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Shared with the window; OK writes SellerSku into these same objects.
        /// </summary>
        ReadOnlyCollection<LazadaSkuPrice> SkuPrices;
        /// <summary>
        /// Comes from the current shop's GetShopDBPath(true); the template file name is appended
        /// directly, so the value is used as a prefix.
        /// </summary>
        public string path;

        #region INotifyPropertyChanged成员

        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public GenerateSkuViewModel(ReadOnlyCollection<LazadaSkuPrice> skuPrices)
        {
            SkuPrices = skuPrices;
            conversionMyClass(skuPrices);
            path = AppContext.CurrentShop.GetShopDBPath(true);
            // A saved template found under the shop path replaces the default that
            // conversionMyClass generated.
            if (File.Exists(path + "MerchantCodeTemplate.txt"))
            {
                BuildFormat = File.ReadAllText(path + "MerchantCodeTemplate.txt");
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

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        public List<string> Labels { get; set; }

        private ReadOnlyCollection<MyClass> _myclass;

        public ReadOnlyCollection<MyClass> Myclass
        {
            get { return _myclass; }
            set
            {
                if (_myclass != value)
                {
                    _myclass = value;
                    OnPropertyChanged("Myclass");
                }
            }
        }

        private string _buildFormat;
        public string BuildFormat
        {
            get { return _buildFormat; }
            set
            {
                if (_buildFormat != value)
                {
                    _buildFormat = value;
                    OnPropertyChanged("BuildFormat");
                    // Every change, including the generated default, is written straight to the
                    // template file.
                    File.WriteAllText(path + "MerchantCodeTemplate.txt", BuildFormat);
                }
            }
        }


        #region 更改Sku 的格式
        /// <summary>
        /// 转换实体
        /// </summary>
        public void conversionMyClass(ReadOnlyCollection<LazadaSkuPrice> variationAttrs)
        {
            List<MyClass> tempMyClasss = new List<MyClass>();
            int count = 0;
            // The attribute count comes from the first variant, and every variant is then indexed
            // by position, so all must have at least that many attributes in the same order. A
            // null or empty collection leaves count at 0, giving no groups and only the
            // auto-number label.
            if (variationAttrs != null && variationAttrs != null && variationAttrs.Count() > 0)
            {
                count = variationAttrs[0].SkuAttributes?.Count() ?? 0;
                if (count == 0)
                {
                    throw new Exception("Sku不能为空!");
                }
            }
            for (int i = 0; i < count; i++)
            {
                MyClass myclass = new MyClass();
                List<MyClasss> myclasss = new List<MyClasss>();
                myclass.Names = variationAttrs[0].SkuAttributes[i].Label;
                foreach (var item in variationAttrs)
                {
                    // Collects distinct values per position: variants Red/S, Red/M and Blue/S give
                    // Red and Blue for the first group and S and M for the second. Name and Value
                    // both start as the raw attribute value.
                    if (myclasss.FirstOrDefault(o => o.Value == item.SkuAttributes[i].AttrValue) == null)
                    {
                        myclasss.Add(new MyClasss() { Name = item.SkuAttributes[i].AttrValue, Value = item.SkuAttributes[i].AttrValue });
                    }
                }
                myclass.Values = myclasss.ToArray();
                tempMyClasss.Add(myclass);
            }
            Myclass = new ReadOnlyCollection<MyClass>(tempMyClasss);
            if (tempMyClasss.Count() > 0)
            {
                // Labels skips groups with an empty label name, then the auto-number label is
                // appended.
                Labels = Myclass.Where(s => !string.IsNullOrEmpty(s.Names))?.Select(s => s.Names)?.ToList();
                Labels.Add("自增编号");
            }
            else
            {
                Labels = new List<string> { "自增编号" };
            }
            Generate();
        }
        void Generate()
        {
            // This local list shadows the Labels property and includes every group name, empty
            // ones too; Color and Size give "[Color]-[Size]".
            List<string> Labels = new List<string>();
            foreach (var item in Myclass)
            {
                Labels.Add(string.Format("[{0}]", item.Names));
            }
            BuildFormat = string.Join("-", Labels);
        }

        /// <summary>
        /// 生成sku
        /// </summary>
        public void OK()
        {
            string format;
            if (!string.IsNullOrWhiteSpace(BuildFormat))
            {
                int start;
                // GrowId reads the first auto-number token; without one, start and width stay at
                // zero and format is "0".
                GrowId(BuildFormat, out start, out format);
                foreach (var item in SkuPrices)
                {
                    if (!item.IsOnlinePro)
                    {
                        string bf = BuildFormat;
                        if (item.SkuAttributes != null)
                        {
                            foreach (var property in item.SkuAttributes)
                            {
                                // Each attribute must match a group by label and a value by name,
                                // otherwise First throws; the token is replaced with that value's
                                // Value.
                                var myclass = Myclass.First(a => a.Names == property.Label);
                                var myclasss = myclass.Values.First(av => av.Name == property.AttrValue);
                                bf = bf.Replace(string.Format("[{0}]", myclass.Names), myclasss.Value);
                            }
                        }
                        // The counter advances only for variants that get a SKU; with token
                        // "[1,4]" they receive 0001, 0002 and so on.
                        start++;
                        bf = Regex.Replace(bf, @"\[\d+,\d+\]", string.Format("{0:" + format + "}", start - 1));
                        // Any bracketed token still left whose text has no hyphen is removed, so
                        // "Red-[Size]" becomes "Red-".
                        item.SellerSku = Regex.Replace(bf, @"\[[^\]-]+\]", "");
                    }
                }

            }
        }
        /// <summary>
        ///编码格式
        /// </summary>
        /// <param name="sku">模板</param>
        /// <param name="start">开始值</param>
        /// <param name="format">编号格式</param>
        private void GrowId(string sku, out int start, out string format)
        {
            start = 0;
            int end = 0;
            // Only the first "[n,m]" token is read: n becomes the starting number and m the number
            // of digits.
            var match = Regex.Match(sku, @"\[\d+,\d+\]");
            if (match != null)
            {
                var matchs = Regex.Matches(match.ToString(), @"\d+");
                if (matchs != null && matchs.Count == 2)
                {
                    int.TryParse(matchs[0].ToString(), out start);
                    int.TryParse(matchs[1].ToString(), out end);
                }
            }
            // Builds a zero pattern of length end, so end 4 gives "0000" and 7 formats as 0007; an
            // end of 0 or 1 leaves "0", which adds no padding.
            format = "0";
            for (int i = 1; i < end; i++)
            {
                format = string.Format("{0}{1}", format, "0");
            }

        }
        #endregion
    }
    #region 基础实体
    /// <summary>
    /// One attribute position: Names is its label and Values holds its distinct values in
    /// first-seen order.
    /// </summary>
    class MyClass : System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged成员

        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private string _names;
        public string Names
        {
            get { return _names; }
            set
            {
                if (_names != value)
                {
                    _names = value;
                    OnPropertyChanged("Names");
                }
            }
        }

        private MyClasss[] _values;
        public MyClasss[] Values
        {
            get { return _values; }
            set
            {
                if (_values != value)
                {
                    _values = value;
                    OnPropertyChanged("Values");
                }
            }
        }

    }
    /// <summary>
    /// One attribute value; OK matches Name against the variant's value and substitutes Value into
    /// the SKU.
    /// </summary>
    class MyClasss : System.ComponentModel.INotifyPropertyChanged
    {
        #region INotifyPropertyChanged成员

        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private string _names;
        public string Name
        {
            get { return _names; }
            set
            {
                if (_names != value)
                {
                    _names = value;
                    OnPropertyChanged("Name");
                }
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
    }
    #endregion
}
