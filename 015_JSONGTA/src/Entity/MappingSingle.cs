/*
 * Attribute mapping types: CaptureAttrMapping pairs a source attribute with a target attribute and
 * its value mappings, and tracks whether it is selected. CaptureMappingSingle holds the source
 * attributes of one category and the mapping currently chosen for a target attribute. Setting
 * CaptureMappingSingle.CaptureAttrMapping keeps HasSelect on the source list in step with that
 * choice, matching entries by SourceAttrName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Entity
{
    public class CaptureAttrMapping : NotifyPropertyBase
    {
        /// <summary>
        /// 源属性名
        /// </summary>
        public string SourceAttrName { get; set; }
        /// <summary>
        /// 源属性Id
        /// </summary>
        public string SourceAttrId { get; set; }

        private bool _hasSelect;

        /// <summary>
        /// 是否已选择
        /// </summary>
        public bool HasSelect
        {
            get { return _hasSelect; }
            set
            {
                if (_hasSelect != value)
                {
                    _hasSelect = value;
                    OnPropertyChanged("HasSelect");
                }
            }
        }



        /// <summary>
        /// Shared single instance meaning no match, with id "-100"; CaptureMappingSingle skips
        /// selection marking when this instance is chosen.
        /// </summary>
        public static CaptureAttrMapping DefaultItem { get; } = new CaptureAttrMapping { SourceAttrName = "暂不匹配", SourceAttrId = "-100" };

        /// <summary>
        /// 目标属性名
        /// </summary>
        public string TargeAttrName { get; set; }
        /// <summary>
        /// 目标属性Id
        /// </summary>
        public long? TargeAttrId { get; set; }

        /// <summary>
        /// 属性值对应关系
        /// </summary>
        public List<CaptureAttrValueMapping> CaptureAttrValueMappings { get; set; }

        public override string ToString()
        {
            // Gives "name：value1,value2" when the value mappings pass IsEmptyAndGreaterThanZero,
            // otherwise just the source name, or "" when that is null.
            if (CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
            {
                return this.SourceAttrName + "：" + String.Join(",", this.CaptureAttrValueMappings?.Select(s => s.SourceAttrValueName));
            }
            return this.SourceAttrName ?? "";
        }

    }

    public class CaptureAttrValueMapping
    {
        /// <summary>
        /// 源属性值Id
        /// </summary>
        public long? SourceAttrValueId { get; set; }
        /// <summary>
        /// 源属性值名
        /// </summary>
        public string SourceAttrValueName { get; set; }
        /// <summary>
        /// 目标属性值Id
        /// </summary>
        public long? TargeAttrValueId { get; set; }
        /// <summary>
        /// 目标属性值名 合并的属性值以逗号隔开
        /// </summary>
        public string TargeAttrValueName { get; set; }

        /// <summary>
        /// 自定义属性
        /// </summary>
        public string CustomName { get; set; }

        public string CustomImage { get; set; }
    }

    public class CaptureMappingSingle : NotifyPropertyBase
    {
        private ReadOnlyCollection<CaptureAttrMapping> _sourceCategroyAttrs;
        /// <summary>
        /// 源平台属性集合
        /// </summary>
        public ReadOnlyCollection<CaptureAttrMapping> SourceCategroyAttrs
        {
            get { return _sourceCategroyAttrs; }
            set
            {
                if (_sourceCategroyAttrs != value)
                {
                    _sourceCategroyAttrs = value;
                    OnPropertyChanged("SourceCategroyAttrs");
                }
            }
        }

        /// <summary>
        /// 目的平台属性集合
        /// </summary>
        public CaptureAttrMapping TargeAttrs { get; set; }


        private CaptureAttrMapping _captureAttrMapping;
        /// <summary>
        /// 捕获商品属性与目标属性映射关系
        /// </summary>
        public CaptureAttrMapping CaptureAttrMapping
        {
            get { return _captureAttrMapping; }
            set
            {
                if (_captureAttrMapping != value)
                {
                    #region 取消直接引用造成的记录清空问题
                    // Clears HasSelect on the source entry of the previous mapping before the new
                    // one is applied. Doing this first means that choosing a mapping with the same
                    // source name again leaves that entry selected.
                    if (_captureAttrMapping != null && SourceCategroyAttrs.IsEmptyAndGreaterThanZero())
                    {
                        var previousAttr = SourceCategroyAttrs.FirstOrDefault(s => s.SourceAttrName == _captureAttrMapping.SourceAttrName);
                        if (previousAttr != null)
                        {
                            previousAttr.HasSelect = false;
                        }
                    }
                    #endregion

                    _captureAttrMapping = value;
                    OnPropertyChanged("CaptureAttrMapping");

                    #region 详情属性是否选择
                    // Marks the first source entry with the new mapping's name as selected, unless
                    // the new value is null or DefaultItem. If the new mapping has no value
                    // mappings of its own, it takes the matching entry's list by reference, so
                    // edits through either object show in both.
                    if (SourceCategroyAttrs.IsEmptyAndGreaterThanZero() && value != null && value != CaptureAttrMapping.DefaultItem)
                    {
                        var item = SourceCategroyAttrs.FirstOrDefault(s => s.SourceAttrName == value.SourceAttrName);
                        if (item != null)
                        {
                            item.HasSelect = true;
                        }
                        if (item != null && !value.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                        {
                            value.CaptureAttrValueMappings = item.CaptureAttrValueMappings;
                        }
                    }
                    #endregion
                }

            }
        }

    }
}
