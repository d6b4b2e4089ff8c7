/*
 * Holds one country mapping: a Source fixed at construction and a Target chosen by the user.
 * Changing Target raises PropertyChanged for bindings. IDataErrorInfo reports a message while
 * Target is blank, so a mapping counts as invalid until a country is picked.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Logistics.FourPXNew
{
    public class FourPxCountryMapping : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// INotifyPropertyChanged 成员
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private string _target;

        /// <summary>
        /// 当有属性更改时发生
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored in a field marked NonSerialized, so serializing a mapping does
            // not carry its subscribers along.
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// 引发 PropertyChanged 事件
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string Source { get; private set; }

        public string Target
        {
            get
            {
                return this._target;
            }
            set
            {
                // Because of the equality check, assigning the same value raises no notification.
                if (this._target != value)
                {
                    this._target = value;
                    this.OnPropertyChanged("Target");
                }
            }
        }
        public FourPxCountryMapping(string source)
        {
            this.Source = source;
        }

        #region IDataErrorInfo
        public string Error
        {
            get
            {
                // Only Target is validated, so Error is either the Target message or empty.
                return this["Target"];
            }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Target" && string.IsNullOrWhiteSpace(this.Target))
                {
                    return "请选择对应的国家";
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
