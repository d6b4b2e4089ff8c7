/*
 * Holds one mapping between a source logistics company (its shop type, code and name) and a chosen
 * LogisticsManager, for a data-bound view. Only SelectedLogistics raises PropertyChanged. The
 * other settable properties change silently, so a bound view won't refresh when they are set after
 * binding.
 */
using System;
using System.ComponentModel;
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.LogisticsNew.BLL;

namespace JSON.GTA.LogisticsNew.Model
{
    public class LogisticsMappingModel : INotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// An explicit backing field lets NonSerialized keep subscribers out of serialization; the
        /// add and remove accessors just combine and remove delegates on this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Skips raising the event when nothing is subscribed, since invoking a null delegate
            // would throw.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 店铺类型
        /// </summary>
        public ShopType ShopType { get; set; }

        /// <summary>
        /// 物流公司编码
        /// </summary>
        public string SourceLogisticsCode { get; set; }
        /// <summary>
        /// 物流公司名称
        /// </summary>

        public string SourceLogisticsName { get; set; }
        /// <summary>
        /// Calls LogisticsBLL.CreateInstance on every read; this model caches nothing.
        /// </summary>
        public LogisticsBLL LogisticsBLL => LogisticsBLL.CreateInstance();
        private LogisticsManager _selectedLogistics;
        /// <summary>
        /// 选择的物流公司
        /// </summary>
        public LogisticsManager SelectedLogistics
        {
            get { return _selectedLogistics; }
            set
            {
                // Compares references: assigning the same instance raises nothing, and assigning a
                // different instance raises once.
                if (_selectedLogistics != value)
                {
                    _selectedLogistics = value;
                    OnPropertyChanged("SelectedLogistics");
                }
            }
        }

        #endregion
    }

}
