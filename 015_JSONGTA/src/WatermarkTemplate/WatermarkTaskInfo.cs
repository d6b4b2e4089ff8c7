/*
 * Holds one watermark task for data binding and for the task API. Every property setter stores a
 * value only when it changes, then raises PropertyChanged with the property's name. GetTaskInfo in
 * TimeWatermarkApi fills the schedule, template, name, ShopIdentity and counter fields from the
 * server. Add and Update read the schedule, names, template, type, MainFigureConfiguration, shop
 * fields and Details to build their request. Id is sent only by Update, and Index is never sent or
 * read by those calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.WatermarkTemplate
{
    /// <summary>
    /// 水印任务
    /// 一个任务，包含多个商品
    /// </summary>
    public class WatermarkTaskInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays 0 until set. Update includes it in its payload, while Add leaves it out.
        /// </summary>
        private int _id;
        /// <summary>
        /// 水印任务Id
        /// </summary>
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        #region CustomProperty

        /// <summary>
        /// The explicit add and remove below keep the handler list in this field, so
        /// [NonSerialized] applies to it.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Called after the backing field is updated, so handlers that read the property see the
        /// new value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region 变量

        /// <summary>
        /// DateTime equality ignores Kind, so setting the same instant with a different Kind raises
        /// no notification. The same holds for EndTime and CreateTime.
        /// </summary>
        private DateTime _beginTime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set
            {
                if (_beginTime != value)
                {
                    _beginTime = value;
                    OnPropertyChanged("BeginTime");
                }
            }
        }


        private DateTime _endTime;
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                if (_endTime != value)
                {
                    _endTime = value;
                    OnPropertyChanged("EndTime");
                }
            }
        }

        /// <summary>
        /// Add and Update send this value as given, and GetTaskInfo replaces it with the server's
        /// value.
        /// </summary>
        private DateTime _createTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _createTime; }
            set
            {
                if (_createTime != value)
                {
                    _createTime = value;
                    OnPropertyChanged("CreateTime");
                }
            }
        }

        /// <summary>
        /// Stored untrimmed. Add and Update trim it only in their payload, so a null name here
        /// makes those calls throw.
        /// </summary>
        private string _taskName;
        /// <summary>
        /// 任务名
        /// </summary>
        public string TaskName
        {
            get { return _taskName; }
            set
            {
                if (_taskName != value)
                {
                    _taskName = value;
                    OnPropertyChanged("TaskName");
                }
            }
        }

        private string _taskRemark;
        /// <summary>
        /// 备注
        /// </summary>
        public string TaskRemark
        {
            get { return _taskRemark; }
            set
            {
                if (_taskRemark != value)
                {
                    _taskRemark = value;
                    OnPropertyChanged("TaskRemark");
                }
            }
        }

        /// <summary>
        /// Read and sent under the key "WatermarkTemplatesId": Add and Update take the key from
        /// this property name, and GetTaskInfo uses it as a literal string.
        /// </summary>
        private int _watermarkTemplatesId;
        /// <summary>
        /// 水印模板Id
        /// </summary>
        public int WatermarkTemplatesId
        {
            get { return _watermarkTemplatesId; }
            set
            {
                if (_watermarkTemplatesId != value)
                {
                    _watermarkTemplatesId = value;
                    OnPropertyChanged("WatermarkTemplatesId");
                }
            }
        }

        
        private WatermarkType _watermarkType;
        /// <summary>
        /// 水印类型
        /// </summary>
        public WatermarkType WatermarkType
        {
            get { return _watermarkType; }
            set
            {
                if (_watermarkType != value)
                {
                    _watermarkType = value;
                    OnPropertyChanged("WatermarkType");
                }
            }
        }

        /// <summary>
        /// Compared by reference, so adding ints to the same list raises nothing. Add and Update
        /// serialize the list into a JSON string such as "[1,3]", and GetTaskInfo parses that
        /// string back.
        /// </summary>
        private List<int> _mainFigureConfiguration;
        /// <summary>
        /// 主图配置信息
        /// </summary>
        public List<int> MainFigureConfiguration
        {
            get { return _mainFigureConfiguration; }
            set
            {
                if (_mainFigureConfiguration != value)
                {
                    _mainFigureConfiguration = value;
                    OnPropertyChanged("MainFigureConfiguration");
                }
            }
        }

        /// <summary>
        /// Stays null after GetTaskInfo, which does not fill it. Add and Update send it as a nested
        /// array, while GetTaskDetails returns details as a separate list.
        /// </summary>
        private List<WatermarkTaskDetail> _details;
        /// <summary>
        /// 水印产品
        /// </summary>
        public List<WatermarkTaskDetail> Details 
        {
            get { return _details; }
            set
            {
                if (_details != value)
                {
                    _details = value;
                    OnPropertyChanged("Details");
                }
            }
        }

        /// <summary>
        /// No call in TimeWatermarkApi reads or writes it, so it holds only what the caller sets.
        /// </summary>
        private int _index;
        /// <summary>
        /// 序号，页面统一行号专用
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    _index = value;
                    OnPropertyChanged("Index");
                }
            }
        }


        /// <summary>
        /// GetTaskInfo leaves this at 0, because the shop id goes only into its query string. Add
        /// and Update send it.
        /// </summary>
        private int _shopId;
        /// <summary>
        /// 授权平台店铺id
        /// </summary>
        public int ShopId
        {
            get { return _shopId; }
            set 
            {
                if (_shopId != value)
                {
                    _shopId = value;
                    OnPropertyChanged("ShopId");
                } 
            }
        }

        /// <summary>
        /// A string, unlike the int ShopId. It is filled from the GetTaskInfo reply and sent back
        /// by Add and Update.
        /// </summary>
        private string _shopIdentity;
        /// <summary>
        /// 授权平台记录Id
        /// </summary>
        public string ShopIdentity
        {
            get { return _shopIdentity; }
            set
            {
                if (_shopIdentity != value)
                {
                    _shopIdentity = value;
                    OnPropertyChanged("ShopIdentity");
                }
            }
        }

        /// <summary>
        /// TotalQuantity and the four counters below are filled only by GetTaskInfo. Add and Update
        /// do not send them, so changing them locally never reaches the server.
        /// </summary>
        private int _totalQuantity;
        /// <summary>
        /// 产品总数
        /// </summary>
        public int TotalQuantity
        {
            get { return _totalQuantity; }
            set
            {
                if (_totalQuantity != value)
                {
                    _totalQuantity = value;
                    OnPropertyChanged("TotalQuantity");
                }
            }
        }

        private int _reductionSuccessQuantity;
        /// <summary>
        /// 还原成功数量
        /// </summary>
        public int ReductionSuccessQuantity
        {
            get { return _reductionSuccessQuantity; }
            set
            {
                if (_reductionSuccessQuantity != value)
                {
                    _reductionSuccessQuantity = value;
                    OnPropertyChanged("ReductionSuccessQuantity");
                }
            }
        }

        private int _reductionFailQuantity;
        /// <summary>
        /// 还原失败数量
        /// </summary>
        public int ReductionFailQuantity
        {
            get { return _reductionFailQuantity; }
            set
            {
                if (_reductionFailQuantity != value)
                {
                    _reductionFailQuantity = value;
                    OnPropertyChanged("ReductionFailQuantity");
                }
            }
        }

        /// <summary>
        /// GetTaskInfo maps the reply key "ExcuteSuccessQuantity" here through a literal string, so
        /// renaming this property alone does not change which key is read.
        /// </summary>
        private int _excuteSuccessQuantity;
        /// <summary>
        /// 执行成功数量
        /// </summary>
        public int ExcuteSuccessQuantity
        {
            get { return _excuteSuccessQuantity; }
            set
            {
                if (_excuteSuccessQuantity != value)
                {
                    _excuteSuccessQuantity = value;
                    OnPropertyChanged("ExcuteSuccessQuantity");
                }
            }
        }

        private int _excuteFailQuantity;
        /// <summary>
        /// 执行失败数量
        /// </summary>
        public int ExcuteFailQuantity
        {
            get { return _excuteFailQuantity; }
            set
            {
                if (_excuteFailQuantity != value)
                {
                    _excuteFailQuantity = value;
                    OnPropertyChanged("ExcuteFailQuantity");
                }
            }
        }
        #endregion
    }
}
