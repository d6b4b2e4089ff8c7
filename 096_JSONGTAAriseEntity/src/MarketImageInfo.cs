 /*
  * Describes whether a product has a marketing image of a given type. IsHave raises change
  * notifications, while ImageType is a plain auto-property that does not. CompareTo acts only as
  * an equality test. ToString builds a display label from the presence flag and the type's display
  * name.
  */
 using JSON.GTA.Entity;
using System;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 营销图片信息
    /// </summary>
    public class MarketImageInfo:System.ComponentModel.INotifyPropertyChanged,IComparable
    {
        /// <summary>
        /// 图片类型
        /// </summary>
        public MarketImageInfoType ImageType { get; set; }
        /// <summary>
        /// 是否存在
        /// </summary>
        private bool _isHave;
        /// <summary>
        /// 是否存在
        /// </summary>
        public bool IsHave
        {
            get { return this._isHave; }
            set
            {
                if (this._isHave != value)
                {
                    this._isHave = value;
                    OnPropertyChanged("IsHave");
                }
            }
        }
        #region 事件
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性改变事件处理
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性已改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }
        #endregion

        /// <summary>
        /// 实现IComparable接口
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Returns 0 only when obj is a MarketImageInfo with the same ImageType and IsHave.
            // Every other case, including null or an object of another type, returns -1, so this
            // never reports "greater".
            var m = obj as MarketImageInfo;
            if (m == null)
                return -1;
            else
            {
                if (ImageType == m.ImageType && IsHave == m.IsHave)
                    return 0;
                else
                    return -1;
            }
        }
        /// <summary>
        /// 重写字符串读取
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The label is 有 when IsHave is true and 无 otherwise, followed by
            // DisplayHelper.GetDisplayName of ImageType. Because ImageType raises no event, a
            // bound label does not refresh when only the type changes.
            return (IsHave)?"有" + DisplayHelper.GetDisplayName(ImageType):"无" + DisplayHelper.GetDisplayName(ImageType);
        }
    }
}
