/*
 * Data for mapping one captured source product onto a target platform: the target category,
 * platform and site, the source and mapped attribute lists, earlier category mapping records, and
 * a delegate that looks up target properties. Only CaptureSkuMappings raises PropertyChanged; the
 * other properties are plain.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Entity
{
    public class MappingModel : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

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

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 源平台
        /// </summary>
        public global::GTA.Collect.Model.CollectBox.CaptureProduct SourceProductInfo { get; set; }


        /// <summary>
        /// 目标类目id
        /// </summary>
        public long? TargeCategoryId { get; set; }
        /// <summary>
        /// 目标平台类型
        /// </summary>
        public global::GTA.Collect.Model.PlatFormType TargePlatFormType { get; set; }

        /// <summary>
        /// 目标类目名称
        /// </summary>
        public string TargeCategoryName { get; set; }

        public API.Contract.ShopSite TargetSite { get; set; }

        public List<CaptureAttrMapping> CaptureSourceAttr { get; set; }

        public List<CaptureAttrMapping> CaptureAttrMappings { get; set; }


        /// <summary>
        /// Kept out of JSON; given a string, it returns the target's attribute and SKU property
        /// lists as a TargetPropertyInfo.
        /// </summary>
        [JsonIgnore]
        public Func<string, TargetPropertyInfo> GetTargetProperties { get; set; }

        public List<CategoryMapRecord> CategoryMapRecords { get; set; }

        private List<CaptureAttrMapping> _captureSkuMappings;

        /// <summary>
        /// Sku
        /// </summary>
        public List<CaptureAttrMapping> CaptureSkuMappings
        {
            get { return _captureSkuMappings; }
            set
            {
                if (_captureSkuMappings != value)
                {
                    _captureSkuMappings = value;
                    OnPropertyChanged("CaptureSkuMappings");
                }
            }
        }
    }

    /// <summary>
    /// 目标平台属性
    /// </summary>
    public class TargetPropertyInfo
    {
        /// <summary>
        /// Attribute properties and SKU properties of a target, both held as CaptureAttrMapping
        /// lists.
        /// </summary>
        public List<CaptureAttrMapping> AttrProperty { get; set; }

        public List<CaptureAttrMapping> SkuProperty { get; set; }
    }

    /// <summary>
    /// One recorded category mapping with its target platform id, name and site.
    /// </summary>
    public class CategoryMapRecord
    {
        public int SysCategoryId { get; set; }

        public int SysMapCategoryId { get; set; }
        public string MapCategoryName { get; set; }
        public long? MapPlatformId { get; set; }
        public int Count { get; set; }
        public int UserCount { get; set; }

        public API.Contract.ShopSite MapSite { get; set; }

        public global::GTA.Collect.Model.Enum.MapType MapType { get; set; }
    }
}
