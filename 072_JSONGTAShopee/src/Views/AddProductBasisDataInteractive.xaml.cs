/*
 * Lets the user create or edit a basis product template in a WPF dialog, with the window and a
 * small view model sharing the template business object. The constructor enters edit mode when an
 * existing config is passed. It shows the logistics controls when isGlobal is set, and shows the
 * ship-days box for preorder configs. Save rejects a template name that is already used, copies
 * the name into the config and writes it through the business object. Delete removes the config by
 * its ID and closes the window.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// AddProductBasisDataInteractive.xaml 的交互逻辑
    /// </summary>
    public partial class AddProductBasisDataInteractive : BaseWindow
    {
        /// <summary>
        /// The same instance is the DataContext, so the XAML bindings and the click handlers read
        /// and write one shared state.
        /// </summary>
        private BasisViewModels1 _viewModels;
        /// <summary>
        /// Name the template had when opened for editing. Save compares against it so that keeping
        /// the unchanged name is not reported as a duplicate.
        /// </summary>
        private string TemplateName;
        /// <summary>
        /// Cleared when an existing config is supplied. It decides which duplicate-name check Save
        /// applies.
        /// </summary>
        private bool IsNew = true;
        public AddProductBasisDataInteractive(BasicTemplateBLL basicTemplateBLL, BasisProductConfigInfo info = null, bool isGlobal = false)
        {
            InitializeComponent();
            // Fills the retain combo with every value of the DescRetainType enum.
            cmbReatin.ItemsSource = Enum.GetValues(typeof(DescRetainType));
            DataContext = _viewModels = new BasisViewModels1(basicTemplateBLL);
            // Edit mode replaces the empty config the view model created with the given one. It
            // also copies the config's name into the editable FileName so a rename can be detected
            // against TemplateName.
            if (info != null)
            {
                IsNew = false;
                _viewModels.BasisInfo = info;
                _viewModels.FileName = info.FileName;
                TemplateName = info.FileName;
                Delete.Visibility = System.Windows.Visibility.Visible;
            }
            if (isGlobal)
            {
                logistics.Visibility = System.Windows.Visibility.Visible;
                logistics1.Visibility = System.Windows.Visibility.Visible;
            }
            // The view model always creates a config, so BasisInfo is set here. The ship-days box
            // starts visible only for a loaded preorder config, and txtShipday_Click toggles it
            // afterwards.
            if (_viewModels.BasisInfo != null && _viewModels.BasisInfo.IsPreorder == true)
            {
                txtShipToDays.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                txtShipToDays.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // In edit mode a name is rejected only if it changed and some template already uses
            // it. For example, opening "A" and saving as "A" passes, but saving as "B" fails when
            // "B" exists.
            if (!IsNew)
            {
                if (_viewModels.FileName != TemplateName && _viewModels.templateBLL.BasisItems.Where(m => m.FileName == _viewModels.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            else
            {
                // For a new template, any existing template with exactly the same name blocks
                // saving.
                if (_viewModels.templateBLL.BasisItems.Where(m => m.FileName == _viewModels.FileName).Count() > 0)
                {
                    MessageBoxHelper.ShowMessage("已存在模板名称!");
                    return;
                }
            }
            // The name is edited on the view model rather than on the config, so it must be copied
            // in before SaveInfo writes the config.
            _viewModels.BasisInfo.FileName = _viewModels.FileName;
            try
            {
                // The dialog closes with true only on success. A false result leaves it open with
                // no message, and an exception's message is shown while the dialog stays open.
                if (_viewModels.SaveInfo())
                {
                    MessageBoxHelper.ShowMessage("保存成功");
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Confirm(ex.Message);
            }


        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void txtShipday_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked counts as unchecked and hides the box.
            if (txtShipday.IsChecked == true)
            {
                txtShipToDays.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                txtShipToDays.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when the delete succeeds; otherwise it stays open without a
            // message.
            if (_viewModels.DeleteInfo())
            {
                MessageBoxHelper.ShowMessage("删除成功");
                this.Close();
            }
        }
    }
    /// <summary>
    /// Holds the config being edited and its name as a separate bindable value, and offers the
    /// condition choices and the current shop. PropertyChanged is raised only when BasisInfo or
    /// FileName actually changes.
    /// </summary>
    internal class BasisViewModels1 : System.ComponentModel.INotifyPropertyChanged
    {
        public BasicTemplateBLL templateBLL;
        public BasisViewModels1(BasicTemplateBLL basicTemplateBLL)
        {
            templateBLL = basicTemplateBLL;
            CurrentShop = basicTemplateBLL.OnlineShop;
            // Only NEW and USED can be chosen, and a fresh config defaults to NEW.
            Conditions = new[] { ProductConditionType.NEW, ProductConditionType.USED };
            BasisInfo = new BasisProductConfigInfo();
            BasisInfo.Condition = Conditions[0];
        }
        public ProductConditionType[] Conditions
        {
            get;
            private set;
        }
        public JSON.GTA.Entity.OnlineShop CurrentShop
        {
            get;
            private set;
        }

        private BasisProductConfigInfo _basisInfo;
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
        private string _fileName;

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }

        }

        public bool DeleteInfo()
        {
            return templateBLL.DeleteInfo(BasisInfo.ID);

        }
        public bool SaveInfo()
        {
           return templateBLL.SaveData(BasisInfo);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyChanged)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyChanged));
        }

    }
}
