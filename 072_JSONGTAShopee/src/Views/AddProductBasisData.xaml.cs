/*
 * Dialog for creating or editing one basis product template, backed by a BasicTemplateBLL. The
 * window uses BasisViewModels as its DataContext. The model keeps the typed name apart from the
 * config object until Save has checked it against the names in BasisItems. With a config passed
 * in, the dialog edits that same object and offers Delete. Without one, it fills a fresh config
 * whose condition starts as New.
 */
using System.Linq;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Entity;
using System.Windows;
using JSON.GTA.Shopee.Entity;
using System.ComponentModel;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// AddProductBasisData.xaml 的交互逻辑
    /// </summary>
    public partial class AddProductBasisData : BaseWindow
    {
        private BasisViewModels _viewModels;

        /// <summary>
        /// Cleared by the constructor when an existing config is passed, and picks which
        /// duplicate-name rule Save uses.
        /// </summary>
        private bool IsNew = true;
        /// <summary>
        /// Name the config had when opened, or null for a new one. It lets an edit save under an
        /// unchanged name and lets Cancel restore the name.
        /// </summary>
        private string TemplateName;

        public AddProductBasisData(BasicTemplateBLL basicTemplateBLL, BasisProductConfigInfo info = null)
        {
            InitializeComponent();
            DataContext = _viewModels = new BasisViewModels(basicTemplateBLL);

            // Edit mode works on the caller's own object, not a copy, so the name written at save
            // time reaches the caller's config.
            if (info != null)
            {
                IsNew = false;
                TemplateName = info.FileName;
                _viewModels.FileName = info.FileName;
                _viewModels.BasisInfo = info;
                Delete.Visibility = Visibility.Visible;
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // An edited template may keep its own name, so renaming "A" to "A" passes but renaming
            // it to an existing "B" is refused. A new template is refused on any match.
            if(!IsNew)
            {
                if (_viewModels.FileName != TemplateName && _viewModels.templateBLL.BasisItems.Where(m => m.FileName == _viewModels.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            else if( _viewModels.templateBLL.BasisItems.Where(m => m.FileName == _viewModels.FileName).Count() > 0)
            {
                MessageBoxHelper.ShowMessage("已存在模板名称!");
                return;
            }

            // Copied only after the name checks pass, so the config never takes a rejected name.
            _viewModels.BasisInfo.FileName = _viewModels.FileName;
            try
            {
                if (_viewModels.SaveInfo())
                {
                    MessageBoxHelper.ShowMessage("保存成功");
                    // Setting DialogResult closes a window shown with ShowDialog and tells the
                    // caller the save succeeded. A false from SaveInfo leaves the dialog open with
                    // no message.
                    this.DialogResult = true;
                }
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.Confirm(ex.Message);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Puts back the original name in case a failed save already wrote the new one into the
            // shared config.
            _viewModels.BasisInfo.FileName = TemplateName;
            this.Close();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Removes by ID and closes without setting DialogResult.
            if (_viewModels.DeleteInfo())
            {
                MessageBoxHelper.ShowMessage("删除成功");

                this.Close();
            }
        }
    }

    internal class BasisViewModels : INotifyPropertyChanged
    {
        public BasicTemplateBLL templateBLL;
        private BasisProductConfigInfo _basisInfo;
        private string _fileName;

        public BasisProductConfigInfo BasisInfo
        {
            get { return _basisInfo; }
            set
            {
                if (_basisInfo != value)
                {
                    _basisInfo = value;
                    OnPropertyChanged("BasisInfo");
                }
            }
        }

        /// <summary>
        /// Conditions offers New and USED, and the fresh default config starts at the first of
        /// them. An existing config replaces it afterwards.
        /// </summary>
        public BasisViewModels(BasicTemplateBLL basicTemplateBLL)
        {
            templateBLL = basicTemplateBLL;
            CurrentShop = basicTemplateBLL.OnlineShop;
            Conditions = new ProductConditionType[] { ProductConditionType.New, ProductConditionType.USED };

            BasisInfo = new BasisProductConfigInfo();
            BasisInfo.Condition = Conditions[0];
        }

        public ProductConditionType[] Conditions { get; private set; }

        public OnlineShop CurrentShop { get; private set; }

        public string FileName
        {
            get { return _fileName; }
            set 
            {
                // Raises PropertyChanged only on a real change, as BasisInfo does.
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        public bool DeleteInfo()
        {
            return this.templateBLL.DeleteInfo(BasisInfo.ID);
        }

        public bool SaveInfo()
        {
            return this.templateBLL.SaveData(BasisInfo);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyChanged)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyChanged));
            }
        }
    }
}
