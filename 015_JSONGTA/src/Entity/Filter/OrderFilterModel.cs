/*
 * Client-side model of a saved order filter: name, shop type, priority, enable and frequent-use
 * flags, plus the field items that make up the filter. Name, ShopType, Sort, IsOftened and
 * IsEnable raise PropertyChanged on real changes; every other member is a plain property without
 * notification. SetOrderFileterConverter builds a model from an OrderFilterInfo contract, turning
 * each non-null contract item into an OrderFilterItemModel. ToString supplies the display name.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity.Filter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Utilities;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 订单过滤器模型
    /// </summary>
    public class OrderFilterModel : INotifyPropertyChanged {
        /// <summary>
        /// 空订单过滤器，全部订单
        /// </summary>
        public static OrderFilterModel Empty { get; } = new OrderFilterModel {
            IsEmpty = true,
        };

        /// <summary>
        /// 记录更改过滤器
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Subscriptions are added to and removed from the private delegate field, which
        /// OnPropertyChanged reads.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 获取是否是空过滤器
        /// </summary>
        public Boolean IsEmpty { get; set; }

        /// <summary>
        /// 获取过滤器 ID
        /// </summary>
        public Int32 Id { get; set;}

        private String _name;
        /// <summary>
        /// 获取或设置过滤器名称
        /// </summary>
        public String Name
        {
            get { return this._name; }
            set
            {
                // String inequality compares contents, so reassigning the same name raises
                // nothing.
                if (this._name != value)
                {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private ShopType _shopType;
        /// <summary>
        /// 获取或设置过滤器的过滤前提
        /// </summary>
        public ShopType ShopType
        {
            get { return this._shopType; }
            set
            {
                if (this._shopType != value)
                {
                    this._shopType = value;
                    this.OnPropertyChanged("ShopType");
                }
            }
        }

        private Int32 _sort;
        /// <summary>
        /// 设置货获取过滤器优先级
        /// </summary>
        public Int32 Sort
        {
            get { return this._sort; }
            set
            {
                // Sort is an integer priority; setting the value it already holds raises no Sort
                // notification.
                if (this._sort != value)
                {
                    this._sort = value;
                    this.OnPropertyChanged("Sort");
                }
            }
        }

        /// <summary>
        /// 获取是否为组合
        /// </summary>
        public Boolean IsCombination { get; set; }

        private Boolean _isOftened;
        /// <summary>
        /// 获取或设置是否为常规过滤器
        /// </summary>
        public Boolean IsOftened
        {
            get { return this._isOftened; }
            set
            {
                if (this._isOftened != value)
                {
                    this._isOftened = value;
                    this.OnPropertyChanged("IsOftened");
                }
            }
        }

        /// <summary>
        /// Defaults to true, so a new model counts as enabled unless it is set otherwise;
        /// SetOrderFileterConverter always assigns it from the contract.
        /// </summary>
        private Boolean _isEnable = true;
        /// <summary>
        /// 获取或设置是否启用
        /// </summary>
        public Boolean IsEnable
        {
            get { return this._isEnable; }
            set
            {
                if (this._isEnable != value)
                {
                    this._isEnable = value;
                    this.OnPropertyChanged("IsEnable");
                }
            }
        }
        /// <summary>
        /// 子级过滤器
        /// </summary>
        public OrderFilterModel[] ChildFilter { get; set; }

        /// <summary>
        /// 完成过滤器过滤后执行
        /// </summary>
        public FilterType FilterType { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 获取或设置组成组合的过滤器
        /// </summary>
        public OrderFilterItemModel[] OrderFilterItems { get; set; }

        /// <summary>
        /// 返回名称
        /// </summary>
        /// <returns>返回名称</returns>
        public override string ToString()
        {
            // Combination filters get a [组合] prefix, so name A shows as [组合]A; otherwise the plain
            // Name is returned, which may be null.
            if (this.IsCombination)
            {
                return "[组合]" + this.Name;
            }
            return this.Name;
        }

        /// <summary>
        /// 设置过滤器模型数据处理
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static OrderFilterModel SetOrderFileterConverter(OrderFilterInfo filter)
        {
            // Null entries in the contract's item list are skipped, so the result can hold fewer
            // items than the source.
            List<OrderFilterItemModel> orderFilterItems = new List<OrderFilterItemModel>();
            foreach (var orderFilterItem in filter.OrderFilterItems)
            {
                if (orderFilterItem != null)
                {
                    // The contract's FieldId is narrowed to a byte before the enum cast, and the
                    // item's Value is kept unparsed as the filter JSON.
                    OrderFilterItemModel orderFilter = new OrderFilterItemModel
                    {
                        FilterField = (FilterFieldType)(byte)orderFilterItem.FieldId,
                        FilterJson = orderFilterItem.Value,
                    };
                    orderFilterItems.Add(orderFilter);
                }
            }
            // The contract's SeqId becomes Id. IsCombination, ChildFilter and IsEmpty are not
            // copied and keep their defaults of false, null and false. No handlers are attached
            // during initialization, so these setters notify no one.
            return new OrderFilterModel
            {
                CreateTime = filter.CreateTime,
                Id = filter.SeqId,
                IsEnable = filter.IsEnable,
                IsOftened = filter.IsOftened,
                ShopType = filter.ShopType,
                Name = filter.Name,
                Sort = filter.Sort,
                FilterType = filter.FilterType,
                UpdateTime = filter.UpdateTime,
                OrderFilterItems = orderFilterItems.ToArray()
            };
        }

    }
}
