/*
 * Single-number threshold filter in which Value is the bound and zero means no bound, so Greater
 * and Less accept any input until Value is set. Changes to Value raise PropertyChanged for
 * binding.
 */
using JSON.GTA.Entity.Filter;
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.FilterType
{
    public class IntValueTypeModel : IOrderFilterInterface, INotifyPropertyChanged
    {

        #region 属性改变事件
        /// <summary>
        /// 属性改变事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


        private int _value;
        public int Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// 大于 返回true
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Greater(int value)
        {
            // Zero disables the check; otherwise the comparison is strict, e.g. with Value 5,
            // Greater(6) is true and Greater(5) is false.
            if (this.Value == 0) 
            {
                return true;
            }
            return value > this.Value;
        }

        /// <summary>
        /// 小于 返回true
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Less(int value)
        {
            // Same zero rule as Greater; with Value 5, Less(4) is true and Less(5) is false.
            if (this.Value == 0) 
            {
                return true;
            }
            return value < this.Value;
        }

        public override string ToString()
        {
            // Zero and negative values both display as empty, although a negative Value is still
            // used as a bound by Greater and Less.
            if (Value <= 0) 
            {
                return string.Empty;
            }
            return string.Format("{0}", Value);
        }
    }
}
