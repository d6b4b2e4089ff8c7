/*
 * A named freight template belonging to a member, grouping the per-country
 * LogisticsFreightItemModel rows. It is marked Serializable, and the event's backing field is
 * NonSerialized so handlers attached to PropertyChanged stay out of binary serialization. SeqId,
 * Name and the row array notify on change; MemberId is a plain auto-property and never notifies.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.LogisticsRule
{
    /// <summary>
    /// 运费计算模板
    /// </summary>
    [Serializable()]
    public class LogisticsFreightModel : INotifyPropertyChanged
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

        private int _seqId;
        /// <summary>
        /// 主键Id
        /// </summary>
        public int SeqId
        {
            get { return _seqId; }
            set 
            {
                // An equal id assigned again raises nothing, so reloading the same template does
                // not trigger listeners.
                if(_seqId != value)
                {
                    _seqId = value;
                    this.OnPropertyChanged("SeqId");
                }
            }
        }

        /// <summary>
        /// 会员Id
        /// </summary>
        public int MemberId
        {
            get;
            set;
        }

        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        private LogisticsFreightItemModel[] _logisticsFreightItems;
        /// <summary>
        /// 运费项目
        /// </summary>
        public LogisticsFreightItemModel[] LogisticsFreightItems
        {
            get
            {
                return _logisticsFreightItems;
            }
            set
            {
                // Arrays compare by reference: assigning a new array notifies, but replacing or
                // editing elements inside the current array raises nothing at this level.
                if (_logisticsFreightItems != value)
                {
                    _logisticsFreightItems = value;
                    this.OnPropertyChanged("LogisticsFreightItems");
                }
            }
        }
    }
}
