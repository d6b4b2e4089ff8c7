/*
 * Runs a dialog where the user writes a SKU format string in the txtSku box, inserting placeholder
 * tokens for the first variation, the second variation, an increasing number or the main product's
 * SKU. Menu items and labels pass a Tag code to setValue, which puts the token at the caret or
 * over the selection. After each insert the whole box text is copied into
 * GenerateSkuViewModel.BuildFormat. OK needs a non-blank format before calling the view model's OK
 * and closing with true. MyClass and MyClasss are change-notifying holders for a name with an
 * array of name/value entries.
 */
using JSON.GTA.CaptureData.Shopee;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// GenerateSku.xaml 的交互逻辑
    /// </summary>
    public partial class GenerateSku : BaseWindow
    {
        /// <summary>
        /// 规格一 规格值
        /// </summary>
        private ReadOnlyCollection<ShopeeVariation> variations;
        /// <summary>
        /// 规格二 规格值
        /// </summary>
        private ReadOnlyCollection<ShopeeVariationAttr> variationAttrs;
        /// <summary>
        /// 输出结果
        /// </summary>
        private GenerateSkuViewModel _viewModel;
        /// <summary>
        /// Both variation collections and the Text argument go to the view model.
        /// </summary>
        public GenerateSku(ReadOnlyCollection<ShopeeVariation> variations, ReadOnlyCollection<ShopeeVariationAttr> variationAttrs,string Text)
        {
            this.InitializeComponent();
            this.variations = variations;
            this.variationAttrs = variationAttrs;
            this.DataContext = _viewModel = new GenerateSkuViewModel(variations, variationAttrs,Text);
        }

        /// <summary>
        /// 还原修改
        /// </summary>
        private void Reduction_Click(object sender, RoutedEventArgs e)
        {
            // Passes back the attribute collection received at construction.
            _viewModel.conversionMyClass(variationAttrs);
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace format is refused, and OK() runs only for a non-blank one.
            if (!string.IsNullOrWhiteSpace((_viewModel.BuildFormat)))
            {
                _viewModel.OK();
                MessageBoxHelper.ShowMessage("生成成功");
                this.DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage("生成格式不能为空!");
            }

        }

        /// <summary>
        /// 取消
        /// </summary>
        private void Canecl_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Type_nos_Click(object sender, RoutedEventArgs e)
        {
            // The Tag holds a code from "1" to "4". Label_MouseDown sends the same codes, so both
            // paths share setValue.
            var Type_noss = (sender as MenuItem).Tag.ToString();
            setValue(Type_noss);
            // Reads the full box text back, including anything typed by hand, after the token is
            // inserted.
            _viewModel.BuildFormat = txtSku.Text;
        }

        private void setValue(string val)
        {
            // Setting SelectedText replaces the current selection or inserts at the caret. Unknown
            // codes insert nothing.
            switch (val)
            {
                case "1":
                    txtSku.SelectedText = "[规格一]";
                    break;
                case "2":
                    txtSku.SelectedText = "[规格二]";
                    break;
                case "3":
                    // Inserts the number format built in this dialog only if it returns true;
                    // cancelling leaves the box unchanged.
                    var incre = new IncreasingNumber(false);
                    if (incre.ShowDialog() == true)
                    {
                        txtSku.SelectedText = incre.BuildFormat;
                    }
                    break;
                case "4":
                    txtSku.SelectedText = "[主商品规格货号]";
                    break;
            }

        }

        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var Type_noss = (sender as Label).Tag.ToString();
            setValue(Type_noss);
            _viewModel.BuildFormat = txtSku.Text;

        }
    }
    /// <summary>
    /// Change is checked by reference, so assigning a new Values array raises PropertyChanged, but
    /// changing its elements does not.
    /// </summary>
    class MyClass : INotifyPropertyChanged
    {
        #region 

        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private string _names;
        public string Names
        {
            get
            {
                return _names;
            }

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
            get
            {
                return _values;
            }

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
    /// Name is stored in the _names field, and each setter raises PropertyChanged only when the
    /// value actually changes.
    /// </summary>
    class MyClasss : INotifyPropertyChanged
    {
        #region 

        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private string _names;
        public string Name
        {
            get
            {
                return _names;
            }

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
            get
            {
                return _value;
            }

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
}
