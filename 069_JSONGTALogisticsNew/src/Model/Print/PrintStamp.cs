/*
 * Holds one print stamp, a named piece of text with font size, margins, rotation and creation
 * time, as a bindable object: every property except IsEmpty raises PropertyChanged, and only when
 * its value actually changes. A single shared Empty instance, flagged by IsEmpty, stands for no
 * stamp, and ToString returns Name so a list of stamps displays by name.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model.Print
{
    /// <summary>
    /// 打印模板
    /// </summary>
    public class PrintStamp : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized on the event's backing field keeps subscribers out of binary serialization
        /// of the stamp.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps a handler removed between the null check and the call from
            // causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 空对象
        /// </summary>
        public static PrintStamp Empty { get; } = new PrintStamp
        {
            IsEmpty = true
        };
        /// <summary>
        /// 是否为空
        /// </summary>
        public bool IsEmpty { get; set; }
        /// <summary>
        /// 主键Id
        /// </summary>
        private int _seqId;
        public int SeqId
        {
            set
            {
                // Comparing before storing means assigning the current value neither writes nor
                // notifies, so bound views are not refreshed needlessly.
                if (_seqId != value)
                {
                    _seqId = value;
                    OnPropertyChanged("SeqId");
                }
            }
            get { return _seqId; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _name;

        public string Name
        {
            set
            {
                // String comparison here is by value, so setting an equal name held in a different
                // string instance does not notify.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
            get { return _name; }
        }


        /// <summary>
        /// 内容
        /// </summary>
        private string _context;
        public string Context
        {
            set
            {
                if (_context != value)
                {
                    _context = value;
                    OnPropertyChanged("Context");
                }
            }
            get { return _context; }
        }


        private int _fontSize;
        /// <summary>
        /// 文字大小
        /// </summary>
        public int FontSize
        {
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    OnPropertyChanged("FontSize");
                }
            }
            get { return _fontSize; }
        }

        /// <summary>
        /// 左边距
        /// </summary>
        private int _leftMargin;
        public int LeftMargin
        {
            set
            {
                if (_leftMargin != value)
                {
                    _leftMargin = value;
                    OnPropertyChanged("LeftMargin");
                }
            }
            get { return _leftMargin; }
        }
        /// <summary>
        /// 上边距
        /// </summary>
        private int _topMargin;

        public int TopMargin
        {
            set
            {
                if (_topMargin != value)
                {
                    _topMargin = value;
                    OnPropertyChanged("TopMargin");
                }
            }
            get { return _topMargin; }
        }

        /// <summary>
        /// 旋转
        /// </summary>
        private int _rotate;

        public int Rotate
        {
            set
            {
                if (_rotate != value)
                {
                    _rotate = value;
                    OnPropertyChanged("Rotate");
                }
            }
            get { return _rotate; }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        private DateTime _createTime;

        public DateTime CreateTime
        {
            set
            {
                // DateTime equality compares ticks only, so two times that differ just in Kind
                // count as equal and raise no notification.
                if (_createTime != value)
                {
                    _createTime = value;
                    OnPropertyChanged("CreateTime");
                }
            }
            get { return _createTime; }
        }

        /// <summary>
        /// Returns Name unchanged; the shared Empty stamp is created without a name, so it yields
        /// null unless a name is set on it, and because Empty is one instance, any property set on
        /// it is seen by every caller that uses Empty.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

    }
}
