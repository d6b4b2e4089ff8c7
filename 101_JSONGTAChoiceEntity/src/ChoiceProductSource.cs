/*
 * Represents one product source entry, a titled address with a remark, state name and position,
 * that notifies on change. Each new instance gets a fresh Guid as its Id. StateEnabled is computed
 * from Uri against a fixed pattern. The Uri setter therefore raises StateEnabled as well, so bound
 * views re-read it whenever the address changes.
 */
using System;
using System.Text.RegularExpressions;

using JSON.GTA.Entity;
using JSON.GTA.ComponentModel;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceProductSource : NotifyPropertyBase
    {
        public ChoiceProductSource()
        {
            // The Id is assigned through the setter, so even the initial value goes through the
            // change check and the notification.
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// This is the pattern StateEnabled tests. The text must start with http: or https:, then
        /// have at least one character before the domain part named in the pattern, which must be
        /// followed by a slash. Anything may follow the slash.
        /// </summary>
        private static string regex = "^(http:|https:).+.1688.com/.*$";
        #region
        private Guid _id;
        /// <summary>
        /// 标识
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    OnPropertyChanged("Id");
                }
            }
        }


        #endregion

        #region
        private string _title;
        /// <summary>
        /// 来源标题
        /// </summary>
        
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (this._title != value)
                {
                    this._title = value;
                    OnPropertyChanged("Title");
                }
            }
        } 
        #endregion

        #region
        private string _uri;
        /// <summary>
        /// 来源Uri
        /// </summary>
        public string Uri 
        {
            get
            {
                return _uri;
            }
            set
            {
                if (this._uri != value)
                {
                    this._uri = value;
                    OnPropertyChanged("Uri");
                    // StateEnabled is computed from Uri in its getter, so its notification is
                    // raised here alongside Uri's.
                    OnPropertyChanged("StateEnabled");
                }
            }
        } 
        #endregion

        #region
        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark 
        {
            get
            {
                return _remark;
            }
            set
            {
                if (this._remark != value)
                {
                    this._remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }
        #endregion

        #region
        private string _stateName;
        /// <summary>
        /// 状态名
        /// </summary>
        public string StateName
        {
            get
            {
                return _stateName;
            }
            set
            {
                if (this._stateName != value)
                {
                    this._stateName = value;
                    OnPropertyChanged("StateName");
                }
            }
        }
        #endregion

        #region
        private bool _stateEnabled;
        /// <summary>
        /// 创建任务可用
        /// </summary>
        public bool StateEnabled 
        {
            get
            {

                // A null or blank Uri is rejected before Regex.IsMatch, which throws on null
                // input. An address that does not start with http: or https: also yields false.
                if (!string.IsNullOrWhiteSpace(this.Uri) && Regex.IsMatch(this.Uri, regex))
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (this._stateEnabled != value)
                {
                    this._stateEnabled = value;
                    OnPropertyChanged("StateEnabled");
                }
            }
        }
        #endregion

        #region
        private int _index;
        /// <summary>
        /// 索引值
        /// </summary>
        public int Index 
        {
            get
            {
                return _index;
            }
            set
            {
                if (this._index != value)
                {
                    this._index = value;
                    OnPropertyChanged("Index");
                }
            }
        } 
        #endregion
        

    }
}
