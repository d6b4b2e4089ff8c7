/*
 * Holds the logistics mapping rows for one shop type and turns them into saved logistics channel
 * rules. The bound properties raise PropertyChanged only when the new value differs from the
 * stored one. Submit does nothing unless IsSave has been set to true first. It then builds one
 * rule for each row that has a selected logistics entry and saves that rule through
 * OrderLogisticsRuleBLL.
 */
using JSON.GTA.BLL;
using JSON.GTA.Entity.FilterType;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity.Filter;
using JSON.GTA.Entity.LogisticsRule;
using JSON.GTA.API.Contract;
namespace JSON.GTA.LogisticsNew.Views
{
    public class MappingViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The event uses an explicit backing field so this attribute can mark the subscriber
        /// delegate as not serialized.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private bool _isWaiting;
        private string _waitMessage;
        private List<LogisticsMappingModel> _datas;
        /// <summary>
        /// Set once in the constructor and copied onto the order filter of every rule that Submit
        /// builds.
        /// </summary>
        private ShopType ShopType { get; set; }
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

        public MappingViewModel(List<LogisticsMappingModel> models, ShopType shopType)
        {
            ShopType = shopType;
            // The change notification raised here reaches no one, because no handler can be
            // attached before the constructor returns.
            Datas = models;
        }

        public bool IsWaiting
        {
            get
            {
                return this._isWaiting;
            }
            set
            {
                if (this._isWaiting != value)
                {
                    this._isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        public LogisticsBLL LogisticsBLL
        {
            get
            {
                return LogisticsBLL.CreateInstance();
            }
        }

        public string WaitMessage
        {
            get
            {
                return this._waitMessage;
            }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        public List<LogisticsMappingModel>  Datas
        {
            get { return this._datas; }
            set
            {
                // This is a reference comparison, so assigning the same list or changing its
                // contents raises no notification.
                if (this._datas != value)
                {
                    this._datas = value;
                    OnPropertyChanged("Datas");
                }
            }
        }

        private bool _isSave = false;
        public bool IsSave
        {
            get
            {
              return  this._isSave;
            }
            set
            {
                if (this._isSave != value)
                {
                    this._isSave = value;
                    OnPropertyChanged("IsSave");

                }
            }
        }
        public void Submit()
        {
            // When IsSave is false, Submit returns without saving anything.
            if (IsSave)
            {
                foreach (LogisticsMappingModel item in Datas)
                {
                    // Rows with no selected logistics are skipped and produce no rule.
                    if (item.SelectedLogistics != null)
                    {
                        ///物流规则类
                        LogistucsChannelRuleModel model = new LogistucsChannelRuleModel();
                        model.OrderFilter = new OrderFilterModel();
                        // The filter matches orders whose logistics is one of the row's
                        // comma-separated source codes. For example, "SF,EMS" becomes
                        // ["SF","EMS"], and a trailing comma adds an empty entry.
                        model.OrderFilter.OrderFilterItems = new List<OrderFilterItemModel>() { new OrderFilterItemModel() { FilterField = FilterFieldType.Logistics, FilterJson = JsonConvert.SerializeObject(new ContainsTypeModel()
                        {
                            IsContains = true,
                            Datas = item.SourceLogisticsCode.Split(new char[] { ',' }).ToList()
                        })} }.ToArray();
                        model.OrderFilter.Name = item.SelectedLogistics.Name;
                        model.OrderFilter.ShopType = ShopType;
                        // Every rule built here gets the same sort value.
                        model.OrderFilter.Sort = 9999;
                        model.LogisticsIds = new List<int> { item.SelectedLogistics.SeqId };
                        // For example, a selected name "Express" and a source name "Store" give
                        // the rule name "Express(Store)".
                        model.Name = string.Format("{0}({1})", item.SelectedLogistics.Name,item.SourceLogisticsName);
                        // Each rule is saved as soon as it is built, so an exception here ends the
                        // loop and leaves the remaining rows unsaved.
                        OrderLogisticsRuleBLL.CreateInstances().SaveRuleData(model);
                    }
                  
                }
            }
              

        }
    }


}
