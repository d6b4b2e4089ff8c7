/*
 * Holds one selectable option of a SKU attribute mapping: the target value's ID and name, its
 * 1-based position, and user overrides for name and image. CustomImageUrl, IsSelect and CustomName
 * raise PropertyChanged through OnPropertyChanged, and only when the new value differs from the
 * stored one. Index and the two target fields are plain properties that change without notifying.
 * ToString builds the display text from Index and TargeAttrValueName.
 */
using JSON.GTA.ComponentModel;
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.CaptureMapping
{
    public class CaptureSkuMappingValue : INotifyPropertyChanged, ITranslate
    {
        /// <summary>
        /// 记录更改过滤器
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Handlers are kept in the private delegate field, so subscribing and unsubscribing both
        /// act on that one field, which OnPropertyChanged then reads.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null, so nothing is raised and no event args are
            // built.
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 获取或设置 在集合中的索引位置（从1开始）
        /// </summary>
        public int Index { get; set; }


        public long? TargeAttrValueId { get; set; }

        /// <summary>
        /// 链接Item是对应链接商品的值
        /// </summary>
        public string TargeAttrValueName { get; set; }

        private string _customImageUrl;
        /// <summary>
        /// 用户自定义图片URL
        /// </summary>
        public string CustomImageUrl
        {
            get { return this._customImageUrl; }
            set
            {
                // String inequality compares contents, so assigning an equal string raises no
                // notification.
                if (this._customImageUrl != value)
                {
                    this._customImageUrl = value;
                    this.OnPropertyChanged("CustomImageUrl");
                }
            }
        }

        private bool _isSelect;
        /// <summary>
        /// 获取或设置是否已选中
        /// </summary>
        public bool IsSelect
        {
            get { return this._isSelect; }
            set
            {
                if (this._isSelect != value)
                {
                    this._isSelect = value;
                    this.OnPropertyChanged("IsSelect");
                }
            }
        }

        private string _customName;
        /// <summary>
        /// 资源ERP/自定义的值
        /// </summary>
        [TranslateAble]
        public string CustomName
        {
            get { return this._customName; }
            set
            {
                if (this._customName != value)
                {
                    this._customName = value;
                    this.OnPropertyChanged("CustomName");
                }
            }
        }

        /// <summary>
        /// 获取字符串值
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null, empty or whitespace-only target name shows the fixed prompt whatever Index
            // holds; otherwise Index 2 with name 红色 renders as 2.红色.
            if (string.IsNullOrWhiteSpace(TargeAttrValueName))
            {
                return "请选择";
            }
            return $"{Index}.{TargeAttrValueName}";
        }
    }
}
