/*
 * Holds five account-level shipping options, each a Channel taken from a Helper list, and converts
 * them to and from a flat JSON object of codes. ToJsonString writes only each option's Code.
 * JsonConvertData reads those codes back and matches each against the Helper list for that option,
 * and uses Default when the input text is null or empty. Each setter raises PropertyChanged only
 * when the != comparison reports a change, so assigning the current value again stays silent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// 跨境物流账户类配置数据
    /// </summary>
    public class ConfigurationData : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps the subscribed handlers out of formatter-based serialization, so
        /// saving the object does not also try to save its listeners.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 当数据属性发生改变时触发的事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        /// <summary>
        /// 引发属性发生改变的事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null check makes raising the event with no subscribers a no-op instead of a
            // NullReferenceException.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 包含电池
        /// </summary>
        private Channel _includeBattery;
        public Channel IncludeBattery
        {
            get
            {
                return this._includeBattery;
            }
            set
            {
                if (this._includeBattery != value)
                {
                    this._includeBattery = value;
                    this.OnPropertyChanged("IncludeBattery");
                }
            }
        }
        /// <summary>
        /// 国内操作
        /// </summary>
        private Channel _ChurchyardOperation;
        public Channel ChurchyardOperation
        {
            get
            {
                return this._ChurchyardOperation;
            }
            set
            {
                if (this._ChurchyardOperation != value)
                {
                    this._ChurchyardOperation = value;
                    this.OnPropertyChanged("ChurchyardOperation");
                }
            }
        }
        /// <summary>
        /// 到付操作
        /// </summary>
        private Channel _OverseasOperation;
        public Channel OverseasOperation
        {
            get
            {
                return this._OverseasOperation;
            }
            set
            {
                if (this._OverseasOperation != value)
                {
                    this._OverseasOperation = value;
                    this.OnPropertyChanged("OverseasOperation");
                }
            }
        }
        /// <summary>
        /// 派送类型
        /// </summary>
        private Channel _deliverType;
        public Channel DeliverType
        {
            get
            {
                return this._deliverType;
            }
            set
            {
                if (this._deliverType != value)
                {
                    this._deliverType = value;
                    this.OnPropertyChanged("DeliverType");
                }
            }
        }
        /// <summary>
        /// 税金承担方
        /// </summary>
        private Channel _dutyType;
        public Channel DutyType
        {
            get
            {
                return this._dutyType;
            }
            set
            {
                if (this._dutyType != value)
                {
                    this._dutyType = value;
                    this.OnPropertyChanged("DutyType");
                }
            }
        }

        public static String ToJsonString(ConfigurationData configurationData)
        {
            // Each option is reduced to its Code, so a Channel with Code "N" becomes
            // "IncludeBattery":"N"; if any of the five properties is null, reading its Code throws
            // before anything is serialized.
            var jsonData = new
            {
                IncludeBattery = configurationData.IncludeBattery.Code,
                ChurchyardOperation = configurationData.ChurchyardOperation.Code,
                OverseasOperation = configurationData.OverseasOperation.Code,
                DeliverType = configurationData.DeliverType.Code,
                DutyType = configurationData.DutyType.Code
            };

            return JsonConvert.SerializeObject(jsonData);
        }

        public static ConfigurationData JsonConvertData(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                // JObject.Parse throws on text that is not a JSON object, and the exception is not
                // caught here.
                var _json = JObject.Parse(json);

                // Each code is looked up with FirstOrDefault, so a missing key or an unknown code
                // leaves that property null rather than failing; ChurchyardOperation and
                // OverseasOperation are both matched against IsReturnOnDomestics.
                return new ConfigurationData()
                {
                    IncludeBattery = Helper.IncludeBatterys.FirstOrDefault(o => o.Code == _json.Value<string>("IncludeBattery")),
                    ChurchyardOperation = Helper.IsReturnOnDomestics.FirstOrDefault(o => o.Code == _json.Value<string>("ChurchyardOperation")),
                    OverseasOperation = Helper.IsReturnOnDomestics.FirstOrDefault(o => o.Code == _json.Value<string>("OverseasOperation")),
                    DeliverType = Helper.DeliverTypes.FirstOrDefault(o => o.Code == _json.Value<string>("DeliverType")),
                    DutyType = Helper.DutyTypes.FirstOrDefault(o => o.Code == _json.Value<string>("DutyType"))
                };
            }
            else
            {
                // Empty or null input yields the default options rather than an object whose
                // options are all null.
                return Default();
            }
        }


        /// <summary>
        /// 默认配置
        /// </summary>
        /// <returns></returns>
        private static ConfigurationData Default()
        {
            // The defaults are code "N" for the battery option and for both operation options, "1"
            // for delivery type and "U" for duty type; as with parsing, a code absent from its
            // list yields null.
            return new ConfigurationData()
            {
                IncludeBattery = Helper.IncludeBatterys.FirstOrDefault(o => o.Code == "N"),
                ChurchyardOperation = Helper.IsReturnOnDomestics.FirstOrDefault(o => o.Code == "N"),
                OverseasOperation = Helper.IsReturnOnDomestics.FirstOrDefault(o => o.Code == "N"),
                DeliverType = Helper.DeliverTypes.FirstOrDefault(o => o.Code == "1"),
                DutyType = Helper.DutyTypes.FirstOrDefault(o => o.Code == "U")
            };
        }

    }
}
