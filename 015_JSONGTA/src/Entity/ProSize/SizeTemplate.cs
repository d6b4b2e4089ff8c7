/*
 * Describes a size template edited through a bound view: its name, inches flag, remark, style and
 * default CategoryPropertyInfo sets. Each of these raises PropertyChanged only when the stored
 * value changes. TemplateId, ParentId and CategoryId are plain properties without notification.
 * IDataErrorInfo validation covers only TemplateName, which must be non-blank and at most 120
 * characters.
 */
using GTA.Collect.Model.SizeTempalte;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Entity.ProSize
{
    /// <summary>
    /// 尺寸模板
    /// </summary>
    public class SizeTemplate : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 接口实现
        /// <summary>
        /// Stored in an explicit field so [NonSerialized] keeps event subscribers out of binary
        /// serialization; the accessors forward to it.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 属性变更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// 属性变更通知
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        public int TemplateId { get; set; }
        string _templateName;
        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get { return _templateName; }
            set 
            {
                if (_templateName != value)
                {
                    _templateName = value;
                    OnPropertyChanged("TemplateName");
                }
            }
        }
 
        bool _isCreateInches;
        /// <summary>
        /// 是否创建inches模板
        /// </summary>
        public bool IsCreateInches
        {
            get { return _isCreateInches; }
            set
            {
                if (_isCreateInches != value)
                {
                    _isCreateInches = value;
                    OnPropertyChanged("IsCreateInches");
                }
            }
        }
        /// <summary>
        /// 上级模板 系统模板
        /// </summary>
        public int ParentId { get; set; }

        public int CategoryId { get; set; }
        string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }

        SizeTemplateStyle _templateStyle;
        /// <summary>
        /// 模板样式
        /// </summary>
        public SizeTemplateStyle TemplateStyle
        {
            get { return _templateStyle; }
            set
            {
                if (_templateStyle != value)
                {
                    _templateStyle = value;
                    OnPropertyChanged("TemplateStyle");
                }
            }
        }


        List<CategoryPropertyInfo> _categoryPropertyInfos; /// <summary>
        /// 尺寸属性默认数据集
        /// </summary>
        public List<CategoryPropertyInfo> CategoryPropertyInfos {
            get { return _categoryPropertyInfos; }
            set
            {
                // Reference comparison: assigning a new list raises CategoryPropertyInfos, but
                // adding to or editing the current list notifies nothing.
                if (_categoryPropertyInfos != value)
                {
                    _categoryPropertyInfos = value;
                    OnPropertyChanged("CategoryPropertyInfos");
                }
            }
        }
       
        #region 验证Error
        /// <summary>
        /// The object-level message comes from ErrorDataInfoExt.GetError; the per-column rule lives
        /// in the indexer below.
        /// </summary>
        public string Error
        {
            get
            {
                return ErrorDataInfoExt.GetError(this);
            }
        }
        public string this[string columnName]
        {
            get
            {
                // Blank or whitespace-only names fail first. Otherwise Length counts UTF-16
                // characters, so a 121-character name gets the length message while exactly 120
                // passes. Any other column name returns an empty string, meaning no error.
                switch (columnName)
                {
                    case "TemplateName":
                        if (string.IsNullOrWhiteSpace(TemplateName))
                            return "请输入模板名称！";
                        if (TemplateName.Length > 120)
                            return "模板名称长度不能超过120";
                        break;
                }
                return string.Empty;
            }

        }
        #endregion
       
    }

}
