/*
 * Extends a logistics query record with the per-row print state a print list needs: status, marks,
 * message, print time, print URL and the platform account id used to fetch print configuration.
 * Each of these raises PropertyChanged on an actual change; PrintConfiguration is a plain list
 * with no notification.
 */
using JSON.GTA.API.Contract;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model
{
    public class PrintManagerModel : LogisticsQureyInfo, INotifyPropertyChanged
    {

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local guards against a handler being removed between the null check and
            // the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 打印状态
        /// </summary>
        private PrintStatusEnum _printStatus;
        public PrintStatusEnum PrintStatus
        {
            set
            {
                if (_printStatus != value)
                {
                    _printStatus = value;
                    OnPropertyChanged("PrintStatus");
                }
            }
            get { return _printStatus; }
        }
        /// <summary>
        /// 标记
        /// </summary>
        private MarkCollection _marks;
        public MarkCollection Marks
        {
            set
            {
                // Casting both sides to object makes this a reference test that bypasses any
                // equality operator MarkCollection may define; a different instance always
                // notifies, while edits inside the current collection never do.
                if ((object)_marks != (object)value)
                {
                    _marks = value;
                    OnPropertyChanged("Marks");
                }
            }
            get { return _marks; }
        }
        /// <summary>
        /// 操作消息
        /// </summary>
        private string _message;
        public string Message
        {
            set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
            get { return _message; }
        }
        /// <summary>
        /// 打印时间
        /// </summary>
        private DateTime? _printTime;
        public DateTime? PrintTime
        {
            set
            {
                // Lifted comparison on DateTime?: null to a time, or a time to null, counts as a
                // change; equal times, and two nulls, do not.
                if (_printTime != value)
                {
                    _printTime = value;
                    OnPropertyChanged("PrintTime");
                }
            }
            get { return _printTime; }
        }
        /// <summary>
        /// 打印按钮Url
        /// </summary>
        private string _printUrl;

        public string PrintUrl
        {
            set
            {
                if (_printUrl != value)
                {
                    _printUrl = value;
                    OnPropertyChanged("PrintUrl");
                }
            }
            get { return _printUrl; }
        }
        /// <summary>
        /// 平台账户Id(用于打印获取配置)
        /// </summary>
        private int _accountId;

        public int AccountId
        {
            get { return _accountId; }
            set
            {
                // An int guard, so resetting the same account id raises no change.
                if (_accountId != value)
                {
                    _accountId = value;
                    OnPropertyChanged("AccountId");
                }
            }
        }

        /// <summary>
        /// Not behind a notifying setter, so replacing this list is invisible to bindings.
        /// </summary>
        public List<LogisticsConfig> PrintConfiguration { get; set; }
    }
}
