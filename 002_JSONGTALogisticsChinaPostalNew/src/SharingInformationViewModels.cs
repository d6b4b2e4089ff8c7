/*
 * Supplies the fixed option lists for the declaration settings together with one Information
 * instance they apply to. Each option is a Channel built from a Chinese label and a code string,
 * and the codes line up with the values that Information's defaults and checks compare against.
 * The constructor fills every list and creates the Information before any caller can subscribe.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    public class SharingInformationViewModels : INotifyPropertyChanged
    {
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// With no subscribers the handler field is null, and the check skips the call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null) this._propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// 报关来源
        /// </summary>
        public List<Channel> DeclareSources { get; set; }
        /// <summary>
        /// 申报项目类型
        /// </summary>
        public List<Channel> DeclareTypes { get; set; }
        /// <summary>
        /// 电池标识
        /// </summary>
        public List<Channel> BatteryFlags { get; set; }
        /// <summary>
        /// 是否有预报关信息
        /// </summary>
        public List<Channel> Forecastshuts { get; set; }
        /// <summary>
        /// 是否有9610 邮件标识
        /// </summary>
        public List<Channel> MailSigns { get; set; }

        /// <summary>
        /// The option lists are plain auto-properties that raise no notification, so replacing one
        /// after construction goes unseen by bound views; only Informations reports changes.
        /// </summary>
        public SharingInformationViewModels()
        {
            this.Loadeds();
        }

        private void Loadeds()
        {
            // Choosing code "1" here makes Information require a valid identity number, and codes
            // "2" and "3" clear its IdType.
            this.DeclareSources = new List<Channel>()
            {
                new Channel("个人申报","1"),
                new Channel("企业申报","2"),
                new Channel("个人税款复核","3")
            };
            this.DeclareTypes = new List<Channel>()
            {
                new Channel("物品","1"),
                new Channel("货物","2")
            };
            this.BatteryFlags = new List<Channel>()
            {
                new Channel("无电池","0"),
                new Channel("有电池","1")
            };
            this.Forecastshuts = new List<Channel>()
            {
                new Channel("无预报关信息","0"),
                new Channel("有预报关信息","1")
            };
            // Code "2" matches Information's default MailSign value.
            this.MailSigns = new List<Channel>()
            {
                new Channel("是","1"),
                new Channel("否","2"),
            };
            // Because this runs inside the constructor, Informations is never null on a new
            // instance, and the notification it raises reaches no subscribers yet.
            this.Informations = new Information();
        }


        private Information _informations;
        public Information Informations
        {
            get { return this._informations; }
            set
            {
                // Reference comparison: assigning the same Information instance again raises
                // nothing.
                if (this._informations != value)
                {
                    this._informations = value;
                    this.OnPropertyChanged("Informations");
                }
            }
        }



    }

}
