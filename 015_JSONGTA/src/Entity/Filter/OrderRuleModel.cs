/*
 * Describes the actions attached to an order filter: products to add, a note and member marks,
 * plus a generated ExecuteRule summary. Replacing Tags, Notes or Products through their setters
 * raises PropertyChanged and then calls ExecuteRuleConvert, which rebuilds ExecuteRule from the
 * current values. Adding or removing items inside the existing collections does not pass through
 * those setters. ExecuteRule therefore stays unchanged until ExecuteRuleConvert is called
 * explicitly.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 订单规则模型
    /// </summary>
    public class OrderRuleModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 记录更改过滤器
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
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Changing OrderFilter does not rebuild ExecuteRule, because the summary does not use it.
        /// </summary>
        private OrderFilterModel _orderFilter;
        /// <summary>
        /// 条件
        /// </summary>
        public OrderFilterModel OrderFilter
        {
            get { return this._orderFilter; }
            set
            {
                if (this._orderFilter != value)
                {
                    this._orderFilter = value;
                    this.OnPropertyChanged("OrderFilter");
                }
            }
        }

        /// <summary>
        /// Starts as an empty collection, so Tags is non-null unless a caller assigns null.
        /// </summary>
        private ObservableCollection<MemberMark> _tags = new ObservableCollection<MemberMark>();
        /// <summary>
        /// 标记
        /// </summary>
        public ObservableCollection<MemberMark> Tags {
            get { return this._tags; }
            set
            {
                if (this._tags != value)
                {
                    this._tags = value;
                    this.OnPropertyChanged("Tags");
                    // Called after the Tags notification, so listeners see the new Tags before the
                    // ExecuteRule change.
                    ExecuteRuleConvert();
                }
            }
        }


        private String _notes;
        /// <summary>
        /// 备注
        /// </summary>
        public String Notes
        {
            get { return this._notes; }
            set
            {
                if (this._notes != value)
                {
                    this._notes = value;
                    this.OnPropertyChanged("Notes");
                    ExecuteRuleConvert();
                }
            }
        }

        private ObservableCollection<Product> _products = new ObservableCollection<Product>();
        /// <summary>
        /// 添加产品
        /// </summary>
        public ObservableCollection<Product> Products {
            get { return this._products; }
            set
            {
                if (this._products != value)
                {
                    this._products = value;
                    this.OnPropertyChanged("Products");
                    ExecuteRuleConvert();
                }
            }
        }

        private string _executeRule;
        /// <summary>
        /// 执行规则
        /// </summary>
        public String ExecuteRule
        {
            get { return this._executeRule; }
            // The setter is private, so ExecuteRule is only produced by ExecuteRuleConvert.
            private set
            {
                if (this._executeRule != value)
                {
                    this._executeRule = value;
                    this.OnPropertyChanged("ExecuteRule");
                }
            }
        }

        /// <summary>
        /// 完成过滤器过滤后执行
        /// </summary>
        public FilterType FilterType { get; set; }

        /// <summary>
        /// 解析动作转换文本
        /// </summary>
        public void ExecuteRuleConvert()
        {
            List<string> rules = new List<string>();

            // The null-conditional check lets a null Products skip this line instead of throwing.
            if (Products?.Any() == true)
            {
                rules.Add(string.Format("添加产品：{0}", string.Join(",", Products.Select(s => s.ToString()))));
            }
            if (!string.IsNullOrWhiteSpace(Notes))
            {
                rules.Add(string.Format("添加备注：{0}", Notes));
            }
            // The tag line is added only when IsEmptyAndGreaterThanZero returns true for Tags;
            // each mark is written through its string form.
            if (Tags.IsEmptyAndGreaterThanZero())
            {
                rules.Add(string.Format("添加标记：{0}", string.Join(",", Tags.Select(o => o))));
            }

            // Builds one line per present part, always in the order products, notes, tags, joined
            // by CRLF. Products A and B plus note x give 添加产品：A,B followed by 添加备注：x on the next
            // line. Nothing present gives an empty string.
            ExecuteRule = string.Join("\r\n", rules);
        }
    }
}
