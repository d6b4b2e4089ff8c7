/*
 * Models a named top-picks group with an activation flag and a list of product rows, raising
 * PropertyChanged when the name, flag or list is replaced. Validation covers only the name, which
 * must hold non-whitespace text of at most 24 characters. TopPicksItem is a plain data row without
 * change notification.
 */
using System;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// top picks分组
    /// </summary>
    public class TopPicksInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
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

        /// <summary>
        /// top picks id 
        /// </summary>
        public long TopPickId { get; set; }

        /// <summary>
        /// Backing field for TopName, the only property the indexer checks.
        /// </summary>
        private string _topName;
        /// <summary>
        /// 名称
        /// </summary>
        public string TopName
        {
            get { return _topName; }
            set
            {
                if (_topName != value)
                {
                    _topName = value;
                    this.OnPropertyChanged("TopName");
                }
            }
        }

        private bool _isActivated;
        /// <summary>
        /// 是否激活
        /// </summary>
        public bool IsActivated
        {
            get { return _isActivated; }
            set
            {
                if (_isActivated != value)
                {
                    _isActivated = value;
                    this.OnPropertyChanged("IsActivated");
                }
            }
        }

        /// <summary>
        /// top 产品
        /// </summary>
        private ObservableCollection<TopPicksItem> _topPicksItems;

        /// <summary>
        /// Replacing the list raises TopPicksItems, while adds and removes inside it are reported
        /// by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<TopPicksItem> TopPicksItems
        {
            get { return _topPicksItems; }
            set
            {
                if (_topPicksItems != value)
                {
                    _topPicksItems = value;
                    this.OnPropertyChanged("TopPicksItems");
                }
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }
        public string this[string columnName]
        {
            get
            {
                // Any other column name returns an empty string. A null or whitespace-only name
                // fails first, then length is checked, so 24 characters pass and 25 fail.
                if (columnName == "TopName")
                {
                    if (string.IsNullOrWhiteSpace(TopName))
                    {
                        return "请输入活动名称";
                    }
                    else if (TopName.Length > 24)
                    {
                        return "活动名称长度不能超过24";
                    }
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Assigning its properties raises no change event, unlike the notifying entities above.
    /// </summary>
    public class TopPicksItem
    {
        public string ImageUrl { get; set; }
        public long ItemId { get; set; }

        public double Price { get; set; }
        public string Sku { get; set; }
        public string ItemName { get; set; }

        public int Sales { get; set; }
    }
}
