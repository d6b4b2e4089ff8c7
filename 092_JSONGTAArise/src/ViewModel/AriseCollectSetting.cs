/*
 * Keeps the collect settings as change-notifying properties. Each setter compares the new value
 * with its backing field and acts only when they differ. On a change it calls OnPropertyChanged,
 * which raises PropertyChanged and then invokes the OnSaveChanged callback with this instance, so
 * one real change both notifies bindings and triggers the save hook. Assigning an equal value does
 * neither. The event's backing field and the callback are marked NonSerialized, so serializers
 * that honour that attribute skip them.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// 速卖通采集设置
    /// </summary>
    public class AriseCollectSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// 属性变更事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性变更事件处理方法，该事件会触发OnSaveChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is skipped, but the save callback below is checked on
            // its own and still runs.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            // The callback runs after the event, so PropertyChanged handlers have already seen the
            // new value when the save hook fires; it is a public field, so any caller can replace
            // or clear it.
            if (OnSaveChanged != null)
            {
                OnSaveChanged(this);
            }
        }

        /// <summary>
        /// 保存时触发的回调
        /// </summary>
        [NonSerialized]
        public Action<AriseCollectSetting> OnSaveChanged;

        /// <summary>
        /// 是否添加采集水印
        /// </summary>
        private bool _isPlusWaterImage;
        /// <summary>
        /// 详情页面是否保留图片
        /// </summary>
        private bool _isRetainDetailsImage;
        /// <summary>
        /// 卖家中心菜单项的Tag
        /// </summary>
        private int _pictureSetMenuItemTag = 1;
        /// <summary>
        /// 选择了主题图片；为-1用template中的图片；为-2表示不使用主图
        /// </summary>
        private int _selectMarketImageIndex;
        /// <summary>
        /// 选择的分类编号
        /// </summary>
        private long _selectCategoryID;
        /// <summary>
        /// 选择的分类名称
        /// </summary>
        private string _selectCategoryName;

        /// <summary>
        /// 是否添加采集水印
        /// </summary>
        public bool IsPlusWaterImage
        {
            get { return _isPlusWaterImage; }
            set
            {
                if (_isPlusWaterImage != value)
                {
                    _isPlusWaterImage = value;
                    OnPropertyChanged("IsPlusWaterImage");
                }
            }
        }

        /// <summary>
        /// 详情页面是否保留图片
        /// </summary>
        public bool IsRetainDetailsImage
        {
            get { return _isRetainDetailsImage; }
            set
            {
                if (_isRetainDetailsImage != value)
                {
                    _isRetainDetailsImage = value;
                    OnPropertyChanged("IsRetainDetailsImage");
                }
            }
        }

        /// <summary>
        /// 选择了主题图片；为-1用template中的图片；为-2表示不使用主图
        /// </summary>
        public int SelectMarketImageIndex
        {
            get { return _selectMarketImageIndex; }
            set
            {
                // The special values -1 and -2 pass through as plain ints; nothing here checks the
                // range.
                if (_selectMarketImageIndex != value)
                {
                    _selectMarketImageIndex = value;
                    OnPropertyChanged("SelectMarketImageIndex");
                }
            }
        }

        /// <summary>
        /// 卖家中心菜单项的Tag
        /// </summary>
        public int PictureSetMenuItemTag
        {
            get { return _pictureSetMenuItemTag; }
            set
            {
                if (_pictureSetMenuItemTag != value)
                {
                    _pictureSetMenuItemTag = value;
                    OnPropertyChanged("PictureSetMenuItemTag");
                }
            }
        }

        /// <summary>
        /// 选择的分类编号
        /// </summary>
        public long SelectCategoryID
        {
            get { return _selectCategoryID; }
            set
            {
                // The category id and the name below are separate properties, so setting both
                // triggers the save callback twice.
                if (_selectCategoryID != value)
                {
                    _selectCategoryID = value;
                    OnPropertyChanged("SelectCategoryID");
                }
            }
        }

        /// <summary>
        /// 选择的分类名称
        /// </summary>
        public string SelectCategoryName
        {
            get { return _selectCategoryName; }
            set
            {
                // String != compares by content, so an equal string from elsewhere does not
                // notify, while changing null to an empty string does.
                if (_selectCategoryName != value)
                {
                    _selectCategoryName = value;
                    OnPropertyChanged("SelectCategoryName");
                }
            }
        }
    }
}
