using System;
using System.Collections.Generic;
using System.ComponentModel;
using Garnevex.Logistics.Sdk.Enums;
using JSON.GTA.LogisticsNew.Model.Print;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>A carrier company as offered in the centre's company lists.</summary>
    public class LogisticsCompany
    {
        public LogisticsCompanyEnum CompanyEnum { get; set; }

        public string Title { get; set; }

        /// <summary>Whether the user holds an account of this carrier.</summary>
        public bool IsAuthorize { get; set; }

        public bool IsSelect { get; set; }
    }

    /// <summary>One channel of a carrier: its code and display title.</summary>
    public class LogisticsChannel
    {
        public string Code { get; set; }

        public string Title { get; set; }

        /// <summary>The title with the channel's code, searched by the channel filter.</summary>
        public string Title2 { get; set; }

        /// <summary>Where the channel hands parcels over.</summary>
        public string Address { get; set; }
    }

    /// <summary>Which stored address a channel uses for one of its address kinds (sender, pickup, return).</summary>
    public class AddressConfig
    {
        public string Name { get; set; }

        /// <summary>The address kind the carrier names (its address config's type).</summary>
        public string Type { get; set; }

        public int AddressId { get; set; }
    }

    /// <summary>A region: country, province, city or county, with its parent.</summary>
    public class Regions
    {
        public int Id { get; set; }

        public int ParentId { get; set; }

        public string Code { get; set; }

        public string NameCn { get; set; }

        public string NameEn { get; set; }
    }

    /// <summary>AliExpress online-delivery insurance chosen for a channel, by risk level.</summary>
    public class InsureInfo : IDataErrorInfo
    {
        public bool IsHighRisk { get; set; }

        public bool IsMiddleRisk { get; set; }

        public bool IsLowRisk { get; set; }

        /// <summary>Whether the reverse-parcel cover is taken too, by risk level.</summary>
        public bool IsHighKickback { get; set; }

        public bool IsMiddleKickback { get; set; }

        public bool IsLowRiskKickback { get; set; }

        /// <summary>Custom insurance: only orders worth MinRiskPrice to MaxRiskPrice, insured up to Insurancelimit.</summary>
        public bool IsCustom { get; set; }

        public decimal? MinRiskPrice { get; set; }

        public decimal? MaxRiskPrice { get; set; }

        public decimal? Insurancelimit { get; set; }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "MaxRiskPrice" && this.MinRiskPrice.HasValue && this.MaxRiskPrice.HasValue && this.MaxRiskPrice < this.MinRiskPrice)
                    return "最高金额不能小于最低金额";
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this["MaxRiskPrice"]; }
        }
    }

    /// <summary>The host's callbacks handed to the submit and print windows.</summary>
    public static class LogisticsDelegate
    {
        /// <summary>Matches the orders' channels again by the channel rules.</summary>
        public delegate void RefreshLogisticsChanne(LogisticsOrderInfo[] orders, bool isRefresh);

        /// <summary>Saves the marks of printed orders on their platform.</summary>
        public delegate void SaveOrderMarks(PrintManagerModel[] orders);
    }
}

namespace JSON.GTA.LogisticsNew.Model.Print
{
    /// <summary>One field of a label template and whether it is printed.</summary>
    public class FieldItem
    {
        public PrintInfoEnum Field { get; set; }

        public bool IsSelect { get; set; }

        public bool IsFontWeight { get; set; }

        public int FontSize { get; set; }
    }

    /// <summary>A group of label fields of one kind.</summary>
    public class PrintItemsConfig
    {
        public PrintFieldTypeEnum FieldTypeEnum { get; set; }

        public List<FieldItem> InfoEnums { get; set; }
    }
}

namespace JSON.GTA.API.Contract.Entity
{
    /// <summary>A carrier account: its name and its authorisation fields as a JSON array of LogisticsConfig.</summary>
    public class LogisticsCompanyAccount
    {
        public int SeqId { get; set; }

        public int Id
        {
            get { return this.SeqId; }
        }

        public string Name { get; set; }

        public int LogisticsCompanyId { get; set; }

        public LogisticsCompanyEnum LogiscticsCompany
        {
            get { return (LogisticsCompanyEnum)this.LogisticsCompanyId; }
        }

        public string AccountInfo { get; set; }

        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// A channel set up in the logistics centre: carrier, channel, account, configs (JSON), addresses,
    /// label templates, freight template, platform mapping and insurance.
    /// </summary>
    public class LogisticsManager
    {
        public int SeqId { get; set; }

        public string Name { get; set; }

        public int LogisticsCompany { get; set; }

        public string CompanyName { get; set; }

        public string LogisticsChannelId { get; set; }

        public string LogisticsChannelName { get; set; }

        public int? LogisticsAccountId { get; set; }

        public LogisticsCompanyAccount Account { get; set; }

        public int? ForecastCompany { get; set; }

        public string LogisticsConfiguration { get; set; }

        public string PrintConfiguration { get; set; }

        public string AddressConfig { get; set; }

        public string SmtInsureConfig { get; set; }

        public string ChannelMapping { get; set; }

        public int? FreightId { get; set; }

        public int? LabelId { get; set; }

        public int? ShippingLabelId { get; set; }

        public int CustomWeight { get; set; }

        public double FreightDiscount { get; set; }

        public double RegistrationDiscount { get; set; }

        public bool IsEnable { get; set; }

        public bool IsDelete { get; set; }

        /// <summary>The freight the carrier quotes for the order being edited; not stored.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public double? EstimateFreight { get; set; }
    }
}

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// Channel company numbers the order panes check: Warehouse is AliExpress online delivery, the
    /// carrier whose channels take the warehouse pickup kind, the undeliverable decision and insurance.
    /// </summary>
    public static class LogisticAPIType
    {
        public const int Warehouse = (int)LogisticsCompanyEnum.SmtOnlineDelivery;
    }
}
