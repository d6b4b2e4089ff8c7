/*
 * A dialog for creating, editing or copying one logistics channel rule. The view model copies the
 * given rule into its own RuleInfo, turns the rule's first filter item into a field plus
 * comma-separated values, and offers the rule's channels for the list to tick. On save, the window
 * writes the ticked channels and the condition back into RuleInfo. If RuleInfo reports no error,
 * it runs the view model's Save on a background thread through ThreadProxy. The callback clears
 * the wait state, shows the outcome and closes the dialog on success. IsAutoSet then tells the
 * caller whether the save-and-set button was used.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;
using JSON.GTA.Entity.Filter;
using JSON.GTA.Entity.FilterType;
using JSON.GTA.GtaAttribute;
using Newtonsoft.Json;

namespace JSON.GTA.LogisticsNew.Views
{
    /// <summary>
    /// ChannelRule.xaml 的交互逻辑
    /// </summary>
    public partial class ChannelRule : BaseWindow
    {
        LogisticsChannelRuleViewModel _viewModel;
        /// <summary>
        /// rule is the rule being edited, copyRule a rule to start a new one from, and
        /// isShowSetButton decides whether the save-and-set button is visible.
        /// </summary>
        public ChannelRule(ShopType shopType, LogistucsChannelRuleModel rule = null, bool isShowSetButton = false, LogistucsChannelRuleModel copyRule = null)
        {
            InitializeComponent();
            DataContext = _viewModel = new LogisticsChannelRuleViewModel(rule, shopType, copyRule);
            // An edited or copied rule shows its channels ticked.
            newQuoteCountry.Loaded += (s, e) => { foreach (var item in _viewModel.Data) newQuoteCountry.SelectedItems.Add(item); };
            if (isShowSetButton == true)
            {
                btnSaveAndSet.Visibility = Visibility.Visible;
            }
            else
            {
                btnSaveAndSet.Visibility = Visibility.Collapsed;
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            save(false);
        }

        private void save(bool isAutoSet)
        {
            // The Data setter turns the ticked items into RuleInfo.LogisticsIds, so this must run
            // before saving or the saved rule keeps the old channel list.
            _viewModel.Data = newQuoteCountry.SelectedItems;
            // The condition is rebuilt before the error check, so the check sees the filter that
            // will actually be saved.
            _viewModel.SetCondition();
            if (string.IsNullOrWhiteSpace(_viewModel.RuleInfo.Error))
            {
                _viewModel.IsWaiting = true;
                _viewModel.WaitMessage = "正在保存渠道配置，请稍后...";
                // isAutoSet is passed along with the call, and DefaultCallBack reads it back from
                // result.Tag.
                ThreadProxy.Execute(_viewModel.Save, DefaultCallBack, isAutoSet);
            }
            else
            {
                // With a single element, the join returns just RuleInfo's error text.
                MessageBoxHelper.ShowMessage(String.Join(Environment.NewLine, new string[] { _viewModel.RuleInfo?.Error }));
            }
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                // A server message containing the word for "duplicate" is taken as a clash of rule
                // names, so the name field gets its own error and the binding is told to refresh.
                if (result.Error.Message.Contains("重复"))
                {
                    _viewModel.RuleInfo.NameError = "规则名称重复";
                    _viewModel.RuleInfo.OnSetPropertyChanged();
                }
                // Only the first line of the error message is shown.
                MessageBoxHelper.ShowMessage(result.Error.Message.SplitExt("\r\n")[0]);
            }
            else
            {
                // Success means a boolean true result; a false result shows nothing and leaves the
                // dialog open for another try.
                if (result.Result is Boolean && ((Boolean?)result.Result) == true)
                {
                    MessageBoxHelper.ShowMessage("保存成功");
                    if ((Boolean)result.Tag)
                    {
                        // Set only after a successful save that started from the save-and-set
                        // button.
                        IsAutoSet = true;
                    }
                    // Setting DialogResult closes the modal dialog, and ShowDialog returns true to
                    // the caller.
                    this.DialogResult = true;
                }
            }
        }

        public bool IsAutoSet { get; private set; }

        private void SaveAndSet_Click(object sender, RoutedEventArgs e)
        {
            save(true);
        }

        private void AddChnanel_Click(object sender, RoutedEventArgs e)
        {
            // The company selection dialog is opened on its own; its result is not read here.
            new SelectLogisticsCompany(false).ShowDialog();
        }

        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // Only enabled logistics entries pass the filter and are listed for selection.
            if (((API.Contract.Entity.LogisticsManager)e.Item).IsEnable)
            {
                e.Accepted = true;
            }else
            {
                e.Accepted = false;
            }
        }
    }

    /// <summary>
    /// Holds the rule being edited (RuleInfo), the single-field condition the form edits, and the
    /// wait state that the window binds to.
    /// </summary>
    public class LogisticsChannelRuleViewModel : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public OrderLogisticsRuleBLL RuleBLL { get; private set; }
        public BLL.LogisticsBLL LogisticsBLL { get; private set; }
        public ShopType ShopType { get; private set; }
        /// <summary>
        /// RuleInfo starts as a new model with an empty filter and channel list, so the form works
        /// even with no rule given. If both rule and copyRule are passed, copyRule is copied last
        /// and wins; its SeqId is zeroed so the copy no longer carries the source's id.
        /// </summary>
        public LogisticsChannelRuleViewModel(LogistucsChannelRuleModel rule, ShopType shopType, LogistucsChannelRuleModel copyRule)
        {
            ShopType = shopType;
            RuleBLL = OrderLogisticsRuleBLL.CreateInstances();
            LogisticsBLL = BLL.LogisticsBLL.CreateInstance();
            this.RuleInfo = new LogistucsChannelRuleModel() { OrderFilter = new Entity.Filter.OrderFilterModel(), LogisticsIds = new List<int>() };
            if (rule != null)
            {
                Clone(rule, RuleInfo);
            }
            if (copyRule != null)
            {
                Clone(copyRule, RuleInfo);
                RuleInfo.SeqId = 0;
            }
            // Only the first filter item is read back. For example, CountryCode with Datas
            // ["US","GB"] gives ConditionField CountryCode and ConditionValues "US,GB", and null
            // Datas gives an empty string.
            var condition = RuleInfo.OrderFilter?.OrderFilterItems?.FirstOrDefault();
            if (condition != null)
            {
                ConditionField = condition.FilterField;
                ConditionValues = string.Join(",", condition.ToFilterTypeModelOrDefault<ContainsTypeModel>().Datas ?? new List<string>());
            }
        }

        /// <summary>The fields a condition can test for one of a list of values, with their names.</summary>
        public Dictionary<FilterFieldType, string> ConditionFields
        {
            // The dictionary is rebuilt by reflection on every read, taking each listed enum
            // value's name from its FilterFieldDisplayAttribute. Any value added to this list
            // needs that attribute.
            get
            {
                return new[]
                {
                    FilterFieldType.CountryCode, FilterFieldType.PostCode, FilterFieldType.ProductSkuCode, FilterFieldType.ProductName,
                    FilterFieldType.ProductNameCn, FilterFieldType.ProductNameEn, FilterFieldType.Logistics, FilterFieldType.LogisticsWay,
                    FilterFieldType.Mark, FilterFieldType.PaymentMethodList, FilterFieldType.OrderOnlineStatus, FilterFieldType.SendGoodsOperators,
                    FilterFieldType.BuyerInfoName, FilterFieldType.RecipientAddress
                }
                    .ToDictionary(f => f, f => typeof(FilterFieldType).GetField(f.ToString()).GetCustomAttribute<FilterFieldDisplayAttribute>().Name);
            }
        }

        /// <summary>
        /// A new rule's condition defaults to the country code field.
        /// </summary>
        private FilterFieldType _conditionField = FilterFieldType.CountryCode;
        public FilterFieldType ConditionField
        {
            get
            {
                return _conditionField;
            }
            set
            {
                if (_conditionField != value)
                {
                    _conditionField = value;
                    this.OnPropertyChanged("ConditionField");
                }
            }
        }

        private string _conditionValues;
        /// <summary>The condition's values, comma-separated; empty, the rule has no condition.</summary>
        public string ConditionValues
        {
            get
            {
                return _conditionValues;
            }
            set
            {
                if (_conditionValues != value)
                {
                    _conditionValues = value;
                    this.OnPropertyChanged("ConditionValues");
                }
            }
        }

        /// <summary>Puts the condition on the rule's filter: orders whose field holds one of the values.</summary>
        public void SetCondition()
        {
            // Blank values clear all filter items. Otherwise one "contains" item is written, with
            // the values split on commas and not trimmed, so "US, GB" gives "US" and " GB".
            RuleInfo.OrderFilter.OrderFilterItems = string.IsNullOrWhiteSpace(ConditionValues) ? null : new[]
            {
                new OrderFilterItemModel { FilterField = ConditionField, FilterJson = JsonConvert.SerializeObject(new ContainsTypeModel { IsContains = true, Datas = ConditionValues.Split(',').ToList() }) }
            };
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public void Clone(LogistucsChannelRuleModel source, LogistucsChannelRuleModel target)
        {
            // Shallow copy except OrderFilter, which gets its own object: other reference-typed
            // properties such as LogisticsIds end up shared between source and target.
            CopyProperties(source, target);
            // CopyProperties has already pointed target.OrderFilter at the source's filter, or at
            // null. This step replaces it with a separate copy.
            if (source.OrderFilter != null)
            {
                var filter = new Entity.Filter.OrderFilterModel();
                CopyProperties(source.OrderFilter, filter);
                target.OrderFilter = filter;
            }
        }

        /// <summary>
        /// Copies each public property of source onto a same-named property of target that has a
        /// public setter. Values are assigned as they are, so reference values end up shared, and
        /// matching names must also have assignable types.
        /// </summary>
        private static void CopyProperties(object source, object target)
        {
            var props = source.GetType().GetProperties();
            var t_type = target.GetType();
            foreach (var p in props)
            {
                var targetProperty = t_type.GetProperty(p.Name);
                if (targetProperty != null && targetProperty.GetSetMethod() != null)
                {
                    targetProperty.SetValue(target, p.GetValue(source, null), null);
                }
            }
        }

        /// <summary>
        /// Runs on a background thread. It saves a copy instead of RuleInfo itself and returns the
        /// BLL's result, which DefaultCallBack treats as success when it is true.
        /// </summary>
        public bool Save()
        {
            var entity = new LogistucsChannelRuleModel();
            Clone(RuleInfo, entity);
            // The copy has its own OrderFilter object, so RuleInfo's filter keeps its ShopType.
            entity.OrderFilter.ShopType = ShopType;
            return RuleBLL.SaveRuleData(entity);
        }

        private bool _isWaiting = false;
        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    this.OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage = string.Empty;
        public string WaitMessage
        {
            get
            {
                return _waitMessage;
            }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        public IEnumerable Data
        {
            get
            {
                // The channels are the entries in LogisticsBLL.LogisticsDatas whose SeqId appears
                // in RuleInfo.LogisticsIds, so ids with no matching entry simply drop out.
                return LogisticsBLL.LogisticsDatas.WhereForThread(o => RuleInfo.LogisticsIds.Contains(o.SeqId));
            }
            set
            {
                // A null assignment leaves the channel list as it was. Every item must be a
                // LogisticsManager, or the cast throws.
                if (value != null)
                {
                    var vals = value.Cast<API.Contract.Entity.LogisticsManager>().ToArray();
                    RuleInfo.LogisticsIds = vals.Select(o => o.SeqId).ToList();
                }
            }
        }

        private LogistucsChannelRuleModel _ruleInfo;
        public LogistucsChannelRuleModel RuleInfo
        {
            get
            {
                return _ruleInfo;
            }
            set
            {
                if (_ruleInfo != value)
                {
                    _ruleInfo = value;
                    OnPropertyChanged("RuleInfo");
                }
            }
        }

        public string Error
        {
            // The whole-object error comes from the shared helper; the indexer below returns no
            // per-property errors.
            get { return ErrorDataInfoExt.GetError(this); }
        }
        public string this[string columnName]
        {
            get { return string.Empty; }
        }

    }
}
