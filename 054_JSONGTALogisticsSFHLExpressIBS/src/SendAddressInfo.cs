using System;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Logistics.SFHLExpressIBS.Properties;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// The pickup (sender) address sent as the j_* fields of each order; the postcode and city are required.
    /// </summary>
    public class SendAddressInfo : IDataErrorInfo
    {
        public string SendContact { get; set; }

        public string SendCompany { get; set; }

        public string SendTel { get; set; }

        public string SendMobile { get; set; }

        public string SendCountry { get; set; }

        public string SendProvince { get; set; }

        public string SendCity { get; set; }

        public string SendCounty { get; set; }

        public string SendAddress { get; set; }

        public string SendPostCode { get; set; }

        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, new[] { nameof(SendPostCode), nameof(SendCity) }.Select(p => this[p]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(SendPostCode) && string.IsNullOrWhiteSpace(SendPostCode))
                    return "寄件人邮编" + Resources.NotNull;
                if (columnName == nameof(SendCity) && string.IsNullOrWhiteSpace(SendCity))
                    return "寄件人城市" + Resources.NotNull;
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The customs identifiers a shipment to Korea needs: a person's clearance code or birth date, a
    /// company's clearance code or registration number.
    /// </summary>
    public class SendCertificateInformation
    {
        public string CUC { get; set; }

        public string BirthDate { get; set; }

        public string CCUC { get; set; }

        public string BrNo { get; set; }
    }
}
