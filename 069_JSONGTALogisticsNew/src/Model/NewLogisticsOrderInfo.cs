/*
 * Extends the base order info with what a new logistics order needs: account addresses, channel
 * configs, the chosen account and channel, the configs to submit, and a bindable address list.
 * Every property follows one pattern. A private backing field is returned by the getter, and the
 * setter raises the inherited OnPropertyChanged with the property's name only when the new value
 * differs. The constructor passes its arguments straight to the base.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.LogisticsNew.BLL;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// 新的物流订单所需信息
    /// </summary>
    public class NewLogisticsOrderInfo : LogisticsOrderInfo
    {
        #region 属性
        /// <summary>
        /// Starts as an empty collection so bindings see a list at once; the other collections stay
        /// null until assigned.
        /// </summary>
        private ObservableCollection<AddressInfo> _addressDatas = new ObservableCollection<AddressInfo>();
        private List<AddressConfig> _addressConfigs;
        private List<LogisticsChannelConfigBase> _configs;

        /// <summary>
        /// 账户地址列表
        /// </summary>
        public List<AddressConfig> AddressConfigs
        {
            get { return _addressConfigs; }
            set
            {
                // Compares list references, so adding to or removing from the current list raises
                // nothing; only assigning a different list instance notifies.
                if (_addressConfigs != value)
                {
                    _addressConfigs = value;
                    OnPropertyChanged("AddressConfigs");
                }
            }
        }
        /// <summary>
        /// 物流服务配置
        /// </summary>
        public List<LogisticsChannelConfigBase> Configs
        {
            get { return _configs; }
            set
            {
                if (_configs != value)
                {
                    _configs = value;
                    OnPropertyChanged("Configs");
                }
            }
        }

        private int? _selectAccountId;
        /// <summary>
        /// 选择的账户ID
        /// </summary>
        public int? SelectAccountId
        {
            get { return _selectAccountId; }
            set
            {
                // Nullable comparison: going from null to 5 or from 5 to null counts as a change
                // and raises, while null to null does not.
                if (_selectAccountId != value)
                {
                    _selectAccountId = value;
                    OnPropertyChanged("SelectAccountId");
                }
            }
        }

        /// <summary>
        /// The read-only wrapper keeps consumers from changing the submitted configs through this
        /// property; replacing the whole collection is the only way to notify.
        /// </summary>
        private ReadOnlyCollection<LogisticsConfig> _submitConfig;
        /// <summary>
        /// 提交的物流配置
        /// </summary>
        public ReadOnlyCollection<LogisticsConfig> SubmitConfig
        {
            get { return _submitConfig; }
            set
            {
                if (_submitConfig != value)
                {
                    _submitConfig = value;
                    OnPropertyChanged("SubmitConfig");
                }
            }
        }

        private string _selectChannelCode;
        /// <summary>
        /// 选择的物流渠道代码
        /// </summary>
        public string SelectChannelCode
        {
            get { return _selectChannelCode; }
            set
            {
                // String == compares by value, so setting an equal string that is a different
                // instance raises nothing.
                if (_selectChannelCode != value)
                {
                    _selectChannelCode = value;
                    OnPropertyChanged("SelectChannelCode");
                }
            }
        }
        private LogisticsChannel _selectChannel;
        /// <summary>
        /// 选择的物流渠道
        /// </summary>
        public LogisticsChannel SelectChannel
        {
            get { return _selectChannel; }
            set
            {
                // Independent of SelectChannelCode: setting either one neither updates nor checks
                // the other.
                if (_selectChannel != value)
                {
                    _selectChannel = value;
                    OnPropertyChanged("SelectChannel");
                }
            }
        }

        /// <summary>
        /// 地址列表
        /// </summary>
        public ObservableCollection<AddressInfo> AddressDatas
        {
            get { return _addressDatas; }
            set
            {
                // Replacing the collection raises AddressDatas. Items added to the current
                // collection notify through ObservableCollection's own CollectionChanged instead.
                if (_addressDatas != value)
                {
                    _addressDatas = value;
                    OnPropertyChanged("AddressDatas");
                }
            }
        }
        #endregion


        #region 构造函数
        /// <summary>
        /// All four arguments go to the base constructor unchanged, and the new properties start at
        /// their field defaults.
        /// </summary>
        public NewLogisticsOrderInfo(Entity.OnlineShop shop, string buyerLogisticsServiceCode, string buyerLogisticsServiceName, Entity.OrderMarkType type) : base(shop, buyerLogisticsServiceCode, buyerLogisticsServiceName, type)
        {
        }

        #endregion
    }
}
