/*
 * A settings dialog that loads, edits and saves a tort action setting (an action type plus tort
 * fields) stored as JSON under one settings key. The view model reads and deserializes the stored
 * JSON when it is constructed, and the window binds to it. Saving calls Update, which checks an
 * entered code against the account's secondary password MD5 hash before serializing and writing
 * the setting back. Choosing the Filtration type disables the tort list.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Web.Security;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// TortActionSetting.xaml 的交互逻辑
    /// </summary>
    public partial class TortActionSetting : BaseWindow
    {
        /// <summary>
        /// The same instance serves as DataContext, so bindings and the click handlers share its
        /// state.
        /// </summary>
        private TortActionSettingsViewModels _viewModels;

        public TortActionSetting()
        {
            this.InitializeComponent();
            this.DataContext = _viewModels = new TortActionSettingsViewModels();
            // The combo box offers every value of the TortActionType enum.
            this.cmbType.ItemsSource = Enum.GetValues(typeof(TortActionType));
        }

        private void Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // When Update fails the password check it returns false, so DialogResult stays unset
            // and the dialog remains open for another try.
            if (_viewModels.Update())
                this.DialogResult = true;
        }

        private void Canle_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // In WPF, setting DialogResult on a window opened with ShowDialog closes it and
            // returns this value to the caller.
            this.DialogResult = false;
        }

        private void cmbType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only Filtration disables the list; any other type re-enables it.
            if (_viewModels.SelectTortActionType == TortActionType.Filtration)
                this.tortList.IsEnabled = false;
            else
                this.tortList.IsEnabled = true;
        }
    }

    public class TortActionSettingsViewModels : INotifyPropertyChanged
    {
        /// <summary>
        /// The field target puts the attribute on this delegate field, so serializers that honour
        /// it skip the subscribed handlers.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private TortField _tortFields;
        private bool _isAutoRemoveTort;
        private TortActionType _selectTortActionType;
        private string _validateCode;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public TortField TortFields
        {
            get
            {
                return _tortFields;
            }
            set
            {
                // Each setter raises PropertyChanged only on an actual change, which avoids
                // redundant binding refreshes.
                if (_tortFields != value)
                {
                    _tortFields = value;
                    OnPropertyChanged("TortFields");
                }
            }
        }

        public bool IsAutoRemoveTort
        {
            get
            {
                return _isAutoRemoveTort;
            }
            set
            {
                if (_isAutoRemoveTort != value)
                {
                    _isAutoRemoveTort = value;
                    OnPropertyChanged("IsAutoRemoveTort");
                }
            }
        }

        public TortActionType SelectTortActionType
        {
            get
            {
                return _selectTortActionType;
            }
            set
            {
                if (_selectTortActionType != value)
                {
                    _selectTortActionType = value;
                    OnPropertyChanged("SelectTortActionType");
                }
            }
        }

        public string ValidateCode
        {
            get
            {
                return _validateCode;
            }
            set
            {
                if (_validateCode != value)
                {
                    _validateCode = value;
                    OnPropertyChanged("ValidateCode");
                }
            }
        }

        public TortActionSettingsViewModels()
        {
            // Loading happens eagerly in the constructor, before the window applies any bindings.
            string settingJson = SettingBLL.CreateInstance().GetSetting(SettingKeys.TortActionSetting);

            // With no stored text, the type keeps the enum's default value and TortFields stays
            // null.
            if (!string.IsNullOrWhiteSpace(settingJson))
            {
                // Malformed JSON throws here and is swallowed, which leaves the defaults in place
                // instead of failing construction.
                try
                {
                    var tortActionSetting = JsonConvert.DeserializeObject<JSON.GTA.Arise.Entity.TortActionSetting>(settingJson);
                    this.SelectTortActionType = tortActionSetting.SelectTortActionType;
                    this.TortFields = tortActionSetting.TortFields;
                }
                catch
                {
                }
            }
        }

        public bool Update()
        {
            // An empty code is compared as an empty string; otherwise it is compared as the hex
            // MD5 digest of the entered text.
            var md5ValidateCode = string.IsNullOrEmpty(this.ValidateCode) ? string.Empty : FormsAuthentication.HashPasswordForStoringInConfigFile(this.ValidateCode, "MD5");

            // Saving is allowed when no secondary password is set, or when the digests match
            // ignoring case, so a stored lowercase hex hash still matches the uppercase digest.
            if (string.IsNullOrEmpty(AppContext.AccountSecondaryPassword) || string.Compare(md5ValidateCode, AppContext.AccountSecondaryPassword, true) == 0)
            {
                // Only the type and the fields are written; IsAutoRemoveTort is not part of the
                // saved object.
                var tortActionSetting = new JSON.GTA.Arise.Entity.TortActionSetting()
                {
                    SelectTortActionType = this.SelectTortActionType,
                    TortFields = this.TortFields
                };
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.TortActionSetting, JsonConvert.SerializeObject(tortActionSetting));
                return true;
            }
            else
            {
                // Tells the user the secondary password is wrong.
                MessageBoxHelper.ShowMessage("二次密码输入错误！");
                return false;
            }
        }
    }
}
