/*
 * Wraps an order filter for order review together with a pass flag and a read-only ExecuteRule
 * text. Each setter raises PropertyChanged only on a real change. Changing IsPass also reruns
 * ExecuteRuleConvert, which recomputes ExecuteRule, and ExecuteRule can be assigned only from
 * inside the class.
 */
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.API.Contract.Entity.Filter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 审单规则模型
    /// </summary>
    public class ExamineRuleModel : INotifyPropertyChanged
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

        private OrderFilterModel _orderFilter;
        /// <summary>
        /// 审单过滤器
        /// </summary>
        public OrderFilterModel OrderFilter
        {
            get { return this._orderFilter; }
            set
            {
                if (this._orderFilter != value)
                {
                    this._orderFilter = value;
                    // Only the reference is stored and announced; changing fields inside the same
                    // OrderFilterModel does not pass through here.
                    this.OnPropertyChanged("OrderFilter");
                }
            }
        }

        private bool _isPass;
        /// <summary>
        /// 是否通过审核
        /// </summary>
        public bool IsPass
        {
            get { return this._isPass; }
            set
            {
                if (this._isPass != value)
                {
                    this._isPass = value;
                    this.OnPropertyChanged("IsPass");
                    // Runs after the IsPass notification, so listeners see IsPass change before
                    // any ExecuteRule notification.
                    ExecuteRuleConvert();
                }
            }
        }

        private string _executeRule;
        /// <summary>
        /// 执行规则
        /// </summary>
        public string ExecuteRule
        {
            get { return this._executeRule; }
            // The setter is private, so ExecuteRule changes only through ExecuteRuleConvert.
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
        /// 解析动作转换文本
        /// </summary>
        public void ExecuteRuleConvert()
        {
            // Nothing is added to the list here, so the join yields an empty string; ExecuteRule
            // goes from null to empty on the first call and raises a notification only that once.
            List<string> rules = new List<string>();
            ExecuteRule = string.Join("\r\n", rules);
        }
    }
}
