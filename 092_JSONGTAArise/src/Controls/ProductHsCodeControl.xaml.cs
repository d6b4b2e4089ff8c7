/*
 * Lets the user pick an HS code for a product from three sources: a forecast that ProductBLL makes
 * from the product's image, subject, properties and category; a manual text search; and a list of
 * recently chosen codes for each category, kept in HsCodeSetting. Changing Image, Subject,
 * CategoryId or Product reruns OnCategoryIdChanged, which refreshes the recent list and starts a
 * new forecast. Picking an entry in the list box writes it to Product.HsCode and moves it to the
 * front of that category's recent list. It then saves the whole setting as JSON under
 * SettingKeys.HsCodeSetting, the same key the constructor loads from. HsCodeSetting also saves
 * itself when its manner changes, except while it is being deserialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Arise.BLL;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using JSON.GTA.BLL;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// ProductHsCodeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductHsCodeControl : UserControl
    {
        /// <summary>
        /// Hscode预测方式：常用、平台推荐
        /// </summary>
        public static readonly DependencyProperty HsCodeMannersProperty = DependencyProperty.Register("HsCodeManners", typeof(string[]), typeof(ProductHsCodeControl), new PropertyMetadata(new string[] { "常用", "平台推荐" }));
        public string[] HsCodeManners
        {
            get { return (string[])GetValue(HsCodeMannersProperty); }
            set { SetValue(HsCodeMannersProperty, value); }
        }


        /// <summary>
        /// Holds the codes currently offered to the user; both a forecast and a manual search
        /// replace the whole array rather than adding to it.
        /// </summary>
        public static readonly DependencyProperty ProductHsCodeInfosProperty = DependencyProperty.Register("ProductHsCodeInfos", typeof(ProductHsCodeInfo[]), typeof(ProductHsCodeControl), new PropertyMetadata(null, null));
        public ProductHsCodeInfo[] ProductHsCodeInfos
        {
            get { return (ProductHsCodeInfo[])GetValue(ProductHsCodeInfosProperty); }
            set { SetValue(ProductHsCodeInfosProperty, value); }
        }

        /// <summary>
        /// Recent codes for the current category, copied as an array out of HsSetting.CommonHsCode
        /// by OnCategoryIdChanged and ListBox_SelectionChanged, so changing this array does not
        /// change the stored setting.
        /// </summary>
        public static readonly DependencyProperty CommonHsCodeInfosProperty = DependencyProperty.Register("CommonHsCodeInfos", typeof(ProductHsCodeInfo[]), typeof(ProductHsCodeControl), new PropertyMetadata(null, null));
        public ProductHsCodeInfo[] CommonHsCodeInfos
        {
            get { return (ProductHsCodeInfo[])GetValue(CommonHsCodeInfosProperty); }
            set { SetValue(CommonHsCodeInfosProperty, value); }
        }


        /// <summary>
        /// The default HsCodeSetting in the metadata is a single instance, shared by every control
        /// that has not assigned its own; the constructor replaces it only when a saved setting
        /// string exists.
        /// </summary>
        public static readonly DependencyProperty HsSettingProperty = DependencyProperty.Register("HsSetting", typeof(HsCodeSetting), typeof(ProductHsCodeControl), new PropertyMetadata(new HsCodeSetting()));
        public HsCodeSetting HsSetting
        {
            get { return (HsCodeSetting)GetValue(HsSettingProperty); }
            set { SetValue(HsSettingProperty, value); }
        }

        /// <summary>
        /// Runs a forecast for Product, which must not be null, and passes no tag, so the reply is
        /// not checked against the current category; on error the offered list keeps its old
        /// entries, whereas OnCategoryIdChanged empties it.
        /// </summary>
        public void HscodeForecastQuery()
        {
            ThreadProxy.Execute(ProductBLL.HscodeForecastQuery, this.Product.Image, this.Product.Subject, this.Product.ProductPropertys?.ToArray(), this.Product.CategoryId, (obj) =>
            {
                if (!obj.HasError)
                {
                    this.ProductHsCodeInfos = obj.Result as ProductHsCodeInfo[];
                }
            });
        }

        /// <summary>
        /// Image, Subject, CategoryId and Product all use OnCategoryIdChanged as their change
        /// callback, but the query itself reads the image and subject from Product, not from these
        /// properties.
        /// </summary>
        public static readonly DependencyProperty Imageroperty = DependencyProperty.Register("Image", typeof(string), typeof(ProductHsCodeControl), new PropertyMetadata(null, OnCategoryIdChanged));
        public string Image
        {
            get => (string)GetValue(Imageroperty);
            set => SetValue(Imageroperty, value);
        }

        public static readonly DependencyProperty SubjectProperty = DependencyProperty.Register("Subject", typeof(string), typeof(ProductHsCodeControl), new PropertyMetadata(null, OnCategoryIdChanged));
        public string Subject
        {
            get { return (string)GetValue(SubjectProperty); }
            set { SetValue(SubjectProperty, value); }
        }

        /// <summary>
        /// Zero is the default and means no category: OnCategoryIdChanged starts no forecast for it
        /// and only looks up its recent list.
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty = DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductHsCodeControl), new PropertyMetadata(0L, OnCategoryIdChanged));
        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }

        /// <summary>
        /// Only replacing the Product object reruns the refresh; changes made to fields inside the
        /// same product do not.
        /// </summary>
        public static readonly DependencyProperty ProductProperty = DependencyProperty.Register("Product", typeof(AriseProduct), typeof(ProductHsCodeControl), new PropertyMetadata(OnCategoryIdChanged));
        public AriseProduct Product
        {
            get { return (AriseProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }


        /// <summary>
        /// The default instance is created once, when the class's static fields are initialized,
        /// from whatever AppContext.CurrentShop holds at that moment, and it is shared by every
        /// control that does not set its own.
        /// </summary>
        public static readonly DependencyProperty ProductBLLProperty = DependencyProperty.Register("ProductBLL", typeof(ProductBLL), typeof(ProductHsCodeControl), new PropertyMetadata(ProductBLL.CreateInstance(AppContext.CurrentShop)));
        public ProductBLL ProductBLL
        {
            get { return (ProductBLL)GetValue(ProductBLLProperty); }
            set { SetValue(ProductBLLProperty, value); }
        }
        private static void OnCategoryIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductHsCodeControl).OnCategoryIdChanged();
        }

        /// <summary>
        /// Key under which the whole HsCodeSetting is loaded and saved as a single JSON string.
        /// </summary>
        SettingKeys HsSettingKeys = SettingKeys.HsCodeSetting;

        public ProductHsCodeControl()
        {
            InitializeComponent();
            // A blank or missing stored string keeps the default setting; otherwise the JSON is
            // parsed into a new HsCodeSetting, and its deserializing flag stops the manner setter
            // from saving the setting back during the parse.
            string setting = SettingBLL.CreateInstance().GetSetting(HsSettingKeys);
            if (!string.IsNullOrWhiteSpace(setting))
            {
                this.HsSetting = setting.ToJsonData<HsCodeSetting>();
            }
        }

        public void OnCategoryIdChanged()
        {
            // Any exception is swallowed, so both lists keep whatever was assigned to them before
            // the failure.
            try
            {
                var categoryId = this.CategoryId;
                // Example: with CommonHsCode holding {5: [A, B]} and CategoryId 5, the recent list
                // becomes [A, B]; for category 7 it becomes an empty array.
                if (this.HsSetting.CommonHsCode.ContainsKey(this.CategoryId))
                {
                    this.CommonHsCodeInfos = this.HsSetting.CommonHsCode[this.CategoryId].ToArray();
                }
                else
                {
                    this.CommonHsCodeInfos = new ProductHsCodeInfo[0];
                }
                // All four conditions must hold before a forecast is requested; otherwise the
                // offered list is emptied, so results for the previous product do not stay
                // visible.
                if (categoryId != 0 && this.Product != null && !string.IsNullOrWhiteSpace(this.Product.Image) && !string.IsNullOrWhiteSpace(this.Product.Subject))
                {
                    // The category id is passed as the call's tag, and the callback compares it
                    // with the control's current id. A reply for a category the user has since left is
                    // dropped, so it cannot overwrite the list for the current one.
                    ThreadProxy.Execute(ProductBLL.HscodeForecastQuery, this.Product.Image, this.Product.Subject, this.Product.ProductPropertys?.ToArray(), this.Product.CategoryId, (obj) =>
                   {
                       if (this.CategoryId == obj.Tag.ToInt64())
                       {
                           if (obj.HasError)
                           {
                               // A failed forecast for the current category clears the list
                               // instead of keeping the entries from the previous forecast.
                               this.ProductHsCodeInfos = new ProductHsCodeInfo[0];
                           }
                           else
                           {
                               this.ProductHsCodeInfos = obj.Result as ProductHsCodeInfo[];
                           }
                       }
                   }, this.Product.CategoryId);
                }
                else
                {
                    this.ProductHsCodeInfos = new ProductHsCodeInfo[0];
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Set when a manual search starts and cleared in its callback, whether or not the search
        /// failed.
        /// </summary>
        public static readonly DependencyProperty IsWaitingProperty = DependencyProperty.Register("IsWaiting", typeof(bool), typeof(ProductHsCodeControl), new PropertyMetadata(false));
        public bool IsWaiting
        {
            get { return (bool)GetValue(IsWaitingProperty); }
            set { SetValue(IsWaitingProperty, value); }
        }

        public static readonly DependencyProperty WaitMessageProperty = DependencyProperty.Register("WaitMessage", typeof(string), typeof(ProductHsCodeControl), new PropertyMetadata(string.Empty));
        public string WaitMessage
        {
            get { return (string)GetValue(WaitMessageProperty); }
            set { SetValue(WaitMessageProperty, value); }
        }

        /// <summary>
        /// The button's Tag must hold the TextBox with the search text, and blank text starts
        /// nothing; the search result replaces the offered list, while an error is shown in a
        /// message box and the list is left unchanged.
        /// </summary>
        private void queryHsCode_Click(object sender, RoutedEventArgs e)
        {
            var textBox = (sender as Button).Tag as TextBox;
            if (!string.IsNullOrWhiteSpace(textBox.Text))
            {
                this.IsWaiting = true;
                this.WaitMessage = "正在搜索....";
                ThreadProxy.Execute(ProductBLL.GetHsCodeInfos, textBox.Text, (obj) =>
                {
                    this.IsWaiting = false;
                    this.WaitMessage = "";
                    if (obj.HasError)
                    {
                        MessageBoxHelper.ShowMessage(obj.Error.Message);
                        return;
                    }
                    this.ProductHsCodeInfos = obj.Result as ProductHsCodeInfo[];
                });
            }
        }

        /// <summary>
        /// Only a non-null selection changes the product and the setting; _popun is closed in every
        /// case.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            ProductHsCodeInfo hsCode = listBox.SelectedItem as ProductHsCodeInfo;
            if (hsCode != null)
            {
                this.Product.HsCode = hsCode;
                List<ProductHsCodeInfo> hsCodeInfos = new List<ProductHsCodeInfo>();
                // The picked code always goes first; the stored entries are appended after it only
                // when the category has a list and IsEmptyAndGreaterThanZero holds for it.
                if (this.HsSetting.CommonHsCode.ContainsKey(this.CategoryId) && this.HsSetting.CommonHsCode[this.CategoryId].IsEmptyAndGreaterThanZero())
                {
                    hsCodeInfos.Add(hsCode);
                    List<ProductHsCodeInfo> list = this.HsSetting.CommonHsCode[this.CategoryId];
                    // Removing the picked code from the stored list first keeps it from appearing
                    // twice. Example: stored [A, B, C], pick B, result [B, A, C].
                    list.RemoveAll(u => u.HsCode == hsCode.HsCode);
                    hsCodeInfos.AddRange(list);
                    // At most ten codes are kept per category: if ten are stored and a new code is
                    // picked, the list reaches eleven and the last stored code is dropped.
                    if (hsCodeInfos.Count > 10)
                    {
                        hsCodeInfos = hsCodeInfos.Take(10).ToList();
                    }
                }
                else
                {
                    hsCodeInfos.Add(hsCode);
                }
                // The new list replaces the stored one and the visible copy is refreshed; then the
                // entire setting, every category plus the manner, is saved.
                this.HsSetting.CommonHsCode[this.CategoryId] = hsCodeInfos;
                this.CommonHsCodeInfos = this.HsSetting.CommonHsCode[this.CategoryId].ToArray();
                SettingBLL.CreateInstance().SaveSetting(this.HsSettingKeys, this.HsSetting.ToJsonData());
            }
            this._popun.ClosePopup();
        }
    }

    /// <summary>
    /// HsCodeSetting
    /// </summary>
    public class HsCodeSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// The handler list lives in a field marked NonSerialized, so serializers that honour that
        /// attribute leave subscribers out.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// True only between the two serialization callbacks below; it lets SelectHsCodeManner be
        /// filled from JSON without saving it again.
        /// </summary>
        private bool _isDeserializing;

        [OnDeserializing]
        private void OnDeserializingSetting(StreamingContext context)
        {
            _isDeserializing = true;
        }

        [OnDeserialized]
        private void OnDeserializedSetting(StreamingContext context)
        {
            _isDeserializing = false;
        }

        /// <summary>
        /// The default matches the second entry of the control's default HsCodeManners.
        /// </summary>
        private string _selectHsCodeManner = "平台推荐";
        /// <summary>
        /// Hscode,"平台推荐"
        /// </summary>
        public string SelectHsCodeManner
        {
            get { return _selectHsCodeManner; }
            // Every change of manner made after loading is saved straight away under the same key
            // the control loads from.
            set
            {
                // Assigning the value already held does nothing: no change event is raised and
                // nothing is saved.
                if (_selectHsCodeManner != value)
                {
                    _selectHsCodeManner = value;
                    OnPropertyChanged("SelectHsCodeManner");
                    if (!_isDeserializing)
                    {
                        SettingBLL.CreateInstance().SaveSetting(SettingKeys.HsCodeSetting, this.ToJsonData());
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by category id, with each list ordered most recent first. Adding or removing
        /// entries inside the dictionary raises no change event; only assigning a different
        /// dictionary does.
        /// </summary>
        private Dictionary<long, List<ProductHsCodeInfo>> _commonHsCode = new Dictionary<long, List<ProductHsCodeInfo>>();
        /// <summary>
        /// 常用的HsCode集合key为类目的CategoryId，
        /// </summary>
        public Dictionary<long, List<ProductHsCodeInfo>> CommonHsCode
        {
            get { return _commonHsCode; }
            set
            {
                if (_commonHsCode != value)
                {
                    _commonHsCode = value;
                    OnPropertyChanged("CommonHsCode");
                }
            }
        }
    }
}
