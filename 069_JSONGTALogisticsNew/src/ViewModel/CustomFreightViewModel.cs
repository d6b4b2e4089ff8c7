/*
 * Edits a freight template: its name, member id, SeqId and an observable list of freight item
 * rows, copied from a LogisticsFreightModel when one is given and left empty otherwise. The
 * IDataErrorInfo indexer checks the name, and Save builds a new LogisticsFreightModel from the
 * current values and passes it to LogisticsBLL.SaveFreightData.
 */
using JSON.GTA.Entity.LogisticsRule;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;

namespace JSON.GTA.LogisticsNew.ViewModel
{
    public class CustomFreightViewModel : INotifyPropertyChanged, IDataErrorInfo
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

        private LogisticsBLL templateBLL;
        /// <summary>
        /// freights is null for a new template, in which case only the empty row list is set up.
        /// </summary>
        public CustomFreightViewModel(LogisticsFreightModel freights)
        {
            templateBLL = LogisticsBLL.CreateInstance();
            // Starts empty so a new template has a list to bind; replaced below when a model is
            // given.
            FreightDatas = new ObservableCollection<LogisticsFreightItemModel>();
            if (freights != null)
            {
                Name = freights.Name;
                MemberId = freights.MemberId;
                SeqId = freights.SeqId;
                // The rows are copied into a new collection, so adding or removing rows does not
                // change the model's own array; the row objects themselves are the same instances.
                FreightDatas = new ObservableCollection<LogisticsFreightItemModel>(freights.LogisticsFreightItems);
            }
        }


        /// <summary>
        /// Comes only from the model passed in, so it stays 0 for a new template and is sent back
        /// unchanged by Save.
        /// </summary>
        public int SeqId { get; private set; }

        private int _memberId;
        public int MemberId
        {
            get
            {
                return _memberId;
            }
            set
            {
                if (_memberId != value)
                {
                    _memberId = value;
                    OnPropertyChanged("MemberId");
                }
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        private ObservableCollection<LogisticsFreightItemModel> _freightDatas;

        public ObservableCollection<LogisticsFreightItemModel> FreightDatas
        {
            get
            {
                return _freightDatas;
            }
            set
            {
                if (_freightDatas != value)
                {
                    _freightDatas = value;
                    OnPropertyChanged("FreightDatas");
                }     
            }
        }

        private bool _isWaiting;
        /// <summary>
        /// 忙碌中（网络访问或运算时）
        /// </summary>
        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        /// <summary>
        /// 忙碌中提示文本
        /// </summary>
        private string _waitMessage;
        public string WaitMessage
        {
            get
            {
                return _waitMessage;
            }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// Returns the business layer's result for the save.
        /// </summary>
        public bool Save()
        {
            // Only the items, the name and SeqId are sent; the business layer gives the template
            // the signed-in member.
            return this.templateBLL.SaveFreightData(new LogisticsFreightModel
            {
                LogisticsFreightItems = this.FreightDatas.ToArray(),
                Name = Name,
                SeqId = SeqId,
            });
        }

        public string Error
        {
            get { return ((IDataErrorInfo)this).GetError(); }
        }

        /// <summary>
        /// Only the Name column is validated: a blank or whitespace name fails first, then a length
        /// over 100, so a 101-character name gets the length message. Every other column returns an
        /// empty string, which counts as valid.
        /// </summary>
        public string this[string columnName]
        {
            get 
            {
                if (columnName == "Name")
                {
                    if (string.IsNullOrWhiteSpace(this.Name))
                    {
                        return "请输入名称";
                    }
                    if (Name.Length > 100)
                    {
                        return "名称长度不能超过100";
                    }
                }
                return string.Empty;
            }
        }
    }
}
