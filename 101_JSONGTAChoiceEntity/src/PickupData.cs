/*
 * Holds the pickup arrangement for a shipment: pickup type, store name, logistics provider,
 * express numbers, license plate, phone number and modification time. It validates these through
 * IDataErrorInfo. Which fields are required depends on PickupType, so the PickupType setter both
 * remembers the previous type in OldPickupType and re-raises notifications for the three fields
 * whose validity it controls. Bound views then query the indexer again and see errors appear or
 * disappear.
 */
using System;
using JSON.GTA.Entity;
using System.ComponentModel;

namespace JSON.GTA.Choice.Entity
{
    public class PickupData : NotifyPropertyBase, IDataErrorInfo
    {
        private ChoicePickupType _pickupType;
        private string _storeName;
        private ChoicePickupType _oldPickupType;
        private string _logisticsServiceProvider;
        private string _appointmentExpressNoList;
        private string _appointmentLicensePlate;
        private string _appointmentPhoneNumber;
        private DateTime? _hmtModified;

        /// <summary>
        /// 取件类型
        /// </summary>
        public ChoicePickupType PickupType
        {
            get
            {
                return _pickupType;
            }
            set
            {
                if (_pickupType != value)
                {
                    // The old value is captured before the field is overwritten; for example,
                    // switching from Express to TruckDelivery leaves OldPickupType as Express.
                    // Swapping these two steps would record the new type instead.
                    OldPickupType = _pickupType;

                    _pickupType = value;

                    OnPropertyChanged("PickupType");

                    // These three fields are announced again even though their values did not
                    // change, because the indexer's verdict on them depends on PickupType.
                    OnPropertyChanged("AppointmentLicensePlate");

                    OnPropertyChanged("AppointmentExpressNoList");

                    OnPropertyChanged("LogisticsServiceProvider");
                }
            }
        }

        /// <summary>
        /// 档口名，专备称作用
        /// </summary>
        public string StoreName
        {
            get
            {
                return _storeName;
            }
            set
            {
                if (_storeName != value)
                {
                    _storeName = value;
                    OnPropertyChanged("StoreName");
                }
            }
        }

        /// <summary>
        /// The PickupType setter writes this on every real change. Setting it directly does not
        /// affect PickupType.
        /// </summary>
        public ChoicePickupType OldPickupType
        {
            get
            {
                return _oldPickupType;
            }
            set
            {
                if (_oldPickupType != value)
                {
                    _oldPickupType = value;
                    OnPropertyChanged("OldPickupType");
                }
            }
        }
        /// <summary>
        /// 物流服务提供商
        /// </summary>
        public string LogisticsServiceProvider
        {
            get
            {
                return _logisticsServiceProvider;
            }
            set
            {
                if (_logisticsServiceProvider != value)
                {
                    _logisticsServiceProvider = value;
                    OnPropertyChanged("LogisticsServiceProvider");
                }
            }
        }


        public string AppointmentExpressNoList
        {
            get
            {
                return _appointmentExpressNoList;
            }
            set
            {
                if (_appointmentExpressNoList != value)
                {
                    _appointmentExpressNoList = value;
                    OnPropertyChanged("AppointmentExpressNoList");
                }
            }
        }

        public string AppointmentLicensePlate
        {
            get
            {
                return _appointmentLicensePlate;
            }
            set
            {
                if (_appointmentLicensePlate != value)
                {
                    _appointmentLicensePlate = value;
                    OnPropertyChanged("AppointmentLicensePlate");
                }
            }
        }

        public string AppointmentPhoneNumber
        {
            get
            {
                return _appointmentPhoneNumber;
            }
            set
            {
                if (_appointmentPhoneNumber != value)
                {
                    _appointmentPhoneNumber = value;
                    OnPropertyChanged("AppointmentPhoneNumber");
                }
            }
        }

        public DateTime? GmtModified
        {
            get
            {
                return _hmtModified;
            }
            set
            {
                if (_hmtModified !=value)
                {
                    _hmtModified = value;
                    OnPropertyChanged("GmtModified");
                }
            }
        }


        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// An empty string means valid. Under Express, the provider and express numbers must be
        /// non-blank; under TruckDelivery, the license plate must be. For example, a blank plate
        /// under Express returns empty. Phone number and store name are never checked here.
        /// </summary>
        public string this[string columnName]
        {
            get {
                switch (columnName)
                {
                    case "LogisticsServiceProvider":
                        // A blank provider is an error only under Express, so switching to another
                        // type clears the message once the PickupType notifications make views ask
                        // again.
                        if(string.IsNullOrWhiteSpace(this.LogisticsServiceProvider)&&this.PickupType == ChoicePickupType.Express)
                        {
                            return "物流服务商不能为空";
                        }
                        break;
                    case "AppointmentExpressNoList":
                        if (string.IsNullOrWhiteSpace(this.AppointmentExpressNoList) && this.PickupType == ChoicePickupType.Express)
                        {
                            return "快递单号不能为空";
                        }
                        break;
                    case "AppointmentLicensePlate":
                        // The plate check mirrors the Express checks but applies only to
                        // TruckDelivery.
                        if (string.IsNullOrWhiteSpace(this.AppointmentLicensePlate) && this.PickupType == ChoicePickupType.TruckDelivery)
                        {
                            return "车牌号不能为空";
                        }
                        break;
                    default:
                        break;
                }
                return string.Empty;
            }
            
        }
    }
}
