/*
 * Edits a logistics company account whose authorization settings travel as a JSON array of
 * LogisticsConfig in AccountInfo. The constructor unpacks an existing account into CustomName,
 * SeqId and a read-only Configs list, and keeps the company, system and channel configuration it
 * was given. The IDataErrorInfo indexer requires a name of at most 128 characters and at least one
 * config. Save packs the values into a new LogisticsCompanyAccount and hands it to
 * LogisticsBLL.SaveAccount together with the company.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.LogisticsNew.BLL;
using JSON.GTA.LogisticsNew.Model;
using Newtonsoft.Json;
using Garnevex.Logistics.Sdk.Enums;

namespace JSON.GTA.LogisticsNew.ViewModel
{
    public class EditAccountViewModel : INotifyPropertyChanged, IDataErrorInfo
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

        public EditAccountViewModel(List<LogisticsChannelConfigBase> accountConfig, LogisticsCompanyEnum companyEnum, LogisticsCompanyEnum system, LogisticsCompanyAccount account)
        {
            // With no account, CustomName and Configs stay null and SeqId stays 0.
            if (account != null)
            {
                setInfo(account);
            }
            this.AccountConfig = accountConfig;
            this.LogisticsCompany = companyEnum;
            this.LogisticsSystem = system;
            this.logisticsBLL = LogisticsBLL.CreateInstance();
        }

        private void setInfo(LogisticsCompanyAccount account)
        {
            this.CustomName = account.Name;
            this.SeqId = account.SeqId;
            // AccountInfo is parsed as a JSON array and wrapped read-only, so entries cannot be
            // added or removed through Configs; changing the list means assigning a new
            // collection.
            this.Configs = new ReadOnlyCollection<LogisticsConfig>(JsonConvert.DeserializeObject<LogisticsConfig[]>(account.AccountInfo));
        }

        private LogisticsBLL logisticsBLL { get; set; }
        /// <summary>
        /// 忙碌中（网络访问或运算时）
        /// </summary>
        private bool _isWaiting;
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
        /// Cast to int for LogisticsCompanyId and passed to SaveAccount. LogisticsSystem and
        /// AccountConfig below are only stored and are not read by validation or Save.
        /// </summary>
        public LogisticsCompanyEnum LogisticsCompany { get; set; }

        public LogisticsCompanyEnum LogisticsSystem { get; set; }

        public List<LogisticsChannelConfigBase> AccountConfig { get; set; }

        private ReadOnlyCollection<LogisticsConfig> _configs;
        public ReadOnlyCollection<LogisticsConfig> Configs
        {
            get
            {
                return _configs;
            }
            set
            {
                if (_configs != value)
                {
                    _configs = value;
                    OnPropertyChanged("Configs");
                }
            }
        }

        private string _customName;
        public string CustomName
        {
            get
            {
                return _customName;
            }
            set
            {
                if (_customName != value)
                {
                    _customName = value;
                    OnPropertyChanged("CustomName");
                }
            }
        }

        /// <summary>
        /// Taken from the loaded account, 0 otherwise, and sent back as-is by Save.
        /// </summary>
        public int SeqId { get; private set; }

        /// <summary>
        /// 数据验证
        /// </summary>
        public string Error
        {
            get { return ((System.ComponentModel.IDataErrorInfo)this).GetError(); }
        }

        /// <summary>
        /// Checks only CustomName and Configs. A blank name fails first, then a name over 128
        /// characters, so a 129-character name gets the second message; a null or empty Configs
        /// fails. Any other column returns an empty string, meaning valid.
        /// </summary>
        public string this[string columnName]
        {
            get 
            {
                switch (columnName)
                {
                    case "CustomName":
                        {
                            if (string.IsNullOrWhiteSpace(this.CustomName))
                            {
                                return "请输入自定义名称";
                            }
                            if (this.CustomName.Length > 128)
                            {
                                return "自定义名称超长";
                            }
                        }
                        break;
                    case "Configs":
                        {
                            if (this.Configs == null || this.Configs.Count == 0)
                            {
                                return "请输入授权信息";
                            }
                        }
                        break;
                 }
                return string.Empty;
            }
        }

        public bool Save()
        {
            LogisticsCompanyAccount account = new LogisticsCompanyAccount();
            account.SeqId = this.SeqId;
            // Serializes Configs back into the same JSON array form that setInfo reads.
            account.AccountInfo = JsonConvert.SerializeObject(this.Configs);
            // The enum's underlying value becomes the stored company id.
            account.LogisticsCompanyId = (int)this.LogisticsCompany;
            account.Name = this.CustomName;
            
            // Returns the business layer's result for the save.
            return this.logisticsBLL.SaveAccount(this.LogisticsCompany, account);
        }
    }
}
