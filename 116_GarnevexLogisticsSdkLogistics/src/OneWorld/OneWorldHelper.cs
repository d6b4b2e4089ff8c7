/*
 * Builds the two inputs OneWorld needs for each request: the Authorization header value and the
 * JSON body for order submission. GetPostDataJson first collects optional tax identifiers into a
 * list. It then maps the order, its details and the channel config into an anonymous object graph
 * and serializes that graph with Json.NET.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.OneWorld;

public static class OneWorldHelper
{
    /// <summary>
    /// Holds one tax identifier. The constants are the allowed TaxType values and are not
    /// serialized, so each entry appears in the JSON as just TaxType and Number.
    /// </summary>
    private class ParcelShipperTaxation
    {
        public const string VatNo = "VatNo";
        public const string EORI = "EORI";
        public const string IOSS = "IOSS";
        public string TaxType { get; set; }

        public string Number { get; set; }
    }

    public static string GetAuthorization(string customerId, string accountToken)
    {
        // The value is the scheme token, a space, then CustomerId;AccountToken;Ticks, for example
        // "Hc-OweDeveloper C1;T1;<ticks>". The tick count changes the value between calls made at
        // different times.
        string auth = string.Format("{0} {1};{2};{3}", "Hc-OweDeveloper", customerId, accountToken,
            DateTime.Now.Ticks);
        return auth;
    }

    public static string GetPostDataJson(ILogisticsAuthInfo logisticsAuthInfo,
        IRequestSubData requestSubLogisticsData)
    {
        string customerId = logisticsAuthInfo.AuthInfo.TryGetValue("CustomerId");
        string accountToken = logisticsAuthInfo.AuthInfo.TryGetValue("AccountToken");
        OrderInfo orderInfo = requestSubLogisticsData.OrderInfo;
        // Currency comes from the channel config. When it is blank, the code falls back to the
        // first order detail's currency, and it stays null when there are no details.
        string currency = requestSubLogisticsData.ConfigInfo.TryGetValue("Currency");
        if (string.IsNullOrWhiteSpace(currency))
        {
            currency = orderInfo.OrderDetails?.FirstOrDefault()?.Currency;
        }


        // Entries are added in the order EORI, IOSS, VatNo, each only when its value is non-blank.
        // EORI and VatNo come from the auth info, while IOSS comes from the order. With none
        // present, an empty list is sent.
        var taxations = new List<ParcelShipperTaxation>();
        var eori = logisticsAuthInfo.AuthInfo.TryGetValue("EORI");
        if (!string.IsNullOrWhiteSpace(eori))
        {
            taxations.Add(new ParcelShipperTaxation()
            {
                TaxType = ParcelShipperTaxation.EORI,
                Number = eori,
            });
        }

        if (!string.IsNullOrWhiteSpace(orderInfo.IossNumber))
        {
            taxations.Add(new ParcelShipperTaxation()
            {
                TaxType = ParcelShipperTaxation.IOSS,
                Number = orderInfo.IossNumber,
            });
        }

        var vatNo = logisticsAuthInfo.AuthInfo.TryGetValue("VatNo");

        if (!string.IsNullOrWhiteSpace(vatNo))
        {
            taxations.Add(new ParcelShipperTaxation()
            {
                TaxType = ParcelShipperTaxation.VatNo,
                Number = vatNo,
            });
        }

        // Weight sums Quantity × DeclareWeight / 1000 over all details, so quantity 2 with weight
        // 250 contributes 500 / 1000. Per-item Weight divides DeclareWeight alone.
        // TotalDeclareValue sums Quantity × DeclareValue. Dimension is fixed at 1×1×1 CM.
        // ReferenceNumber takes the order's TrackingNo, and the taxations list is nested under a
        // ParcelShipperTaxation property.
        var jsonData = JsonConvert.SerializeObject(new
        {
            PackageNumber = orderInfo.PackageNumber,
            ParcelShipper = new
            {
                Name = orderInfo.CompanyName,
                Address_1 = orderInfo.Address1,
                Address_2 = orderInfo.Address2,
                City = orderInfo.City,
                Province = orderInfo.Province,
                Country = orderInfo.CountryEn,
                CountryCode = orderInfo.CountryCode,
                PostCode = orderInfo.PostCode,
                Contact = orderInfo.Contact,
                Phone = orderInfo.PhoneAndTel,
                EMail = orderInfo.Email,
                Taxid = orderInfo.TaxId,
            },
            Weight = orderInfo.OrderDetails.Sum(d => d.Quantity * d.DeclareWeight / 1000),
            ContentDetail = orderInfo.OrderDetails.Select(item => new
            {
                SkuCode = item.SkuCode,
                Title = item.Title,
                TradeNameEn = item.TradeNameEn,
                TradeNameCn = item.TradeNameCn,
                DeclareValue = new
                {
                    Currency = currency,
                    Amount = item.DeclareValue
                },
                Weight = item.DeclareWeight / 1000,
                Quantity = item.Quantity,
                LinkUrl = item.LinkUrl,
            }),
            TotalDeclareValue = new
            {
                Currency = currency,
                Amount = orderInfo.OrderDetails.Sum(d => d.Quantity * d.DeclareValue)
            },
            Dimension = new
            {
                Length = 1d,
                Width = 1d,
                Height = 1d,
                Unit = "CM"
            },
            WithBatteryType = requestSubLogisticsData.ConfigInfo.TryGetValue("WithBatteryType"),
            Remark = orderInfo.OrderRemark,
            WarehouseCode = requestSubLogisticsData.ConfigInfo.TryGetValue("WarehouseCode"),
            ShippingMethodCode = requestSubLogisticsData.ChannelCode,
            ItemType = requestSubLogisticsData.ConfigInfo.TryGetValue("ItemType"),
            ReferenceNumber = orderInfo.TrackingNo,
            IsDestroyLabel = true,
            IsPrintImporterInfo = true,
            ParcelShipperTaxations = new
            {
                ParcelShipperTaxation = taxations
            },
        });
        return jsonData;
    }
}
