/*
 * Books one order with the carrier. It builds the credentials, the order info and the options, and
 * has the SDK turn them into a JSON body, which it posts. On a success code it writes the tracking
 * number, the shipment id and the submitted flag back to the order. A failure code, or a missing
 * submit address, ends in an exception carrying the message.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using Garnevex.Logistics.Sdk;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Logistics.DHL;
using Garnevex.Logistics.Sdk.Model;
using JSON.GTA.API.Contract;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.DHL
{
    /// <summary>
    /// Books an order's shipment: the booking the SDK's DHLSystem builds from the saved account (token, sold-to,
    /// pick-up and shipment ids), the order and the three saved addresses, posted to appSettings "DHL:SubmitUri".
    /// </summary>
    public static class Booking
    {
        public static void Submit(Order order)
        {
            // The saved account must hold at least six entries. Entries 2 to 5 become the token
            // and the sold-to, pick-up and shipment ids; the earlier entries are not read here.
            var account = Helper.GetCusPas();
            var auth = new LogisticsAuthInfo
            {
                LogisticsCompany = LogisticsCompanyEnum.DHL,
                AuthInfo = new List<ConfigInfo> { Config("Token", account[2]), Config("SoldtoId", account[3]), Config("PickupId", account[4]), Config("ShipmentId", account[5]) }
            };
            var info = new OrderInfo
            {
                PackageNumber = order.OrderNumber,
                Contact = order.RecipientName,
                Address1 = order.RecipientAddress,
                City = order.RecipientCity,
                Province = order.RecipientProvince,
                PostCode = order.RecipientPostCode,
                CountryCode = order.RecipientCountryCode,
                Phone = order.RecipientMobile,
                Tel = order.RecipientTelephone,
                Email = order.RecipientEmail,
                OrderRemark = order.Remarks,
                SenderAddress = Address(Helper.ReadAddess("sender")),
                PickupAddress = Address(Helper.ReadAddess("pickup")),
                ReturnAddress = Address(Helper.ReadAddess("return")),
                OrderDetails = order.ContainProduct.Select(p => new OrderDetailInfo
                {
                    TradeNameCn = p.ProductNameCn,
                    TradeNameEn = p.ProductNameEn,
                    SkuCode = p.MerchantCode,
                    HsCode = p.ProductHsCode,
                    Quantity = p.ProductQuantity,
                    DeclareWeight = p.ProductWeight,
                    DeclareValue = (decimal)p.ProductPrice,
                    IsLithiumBattery = order.ContentIndicator?.Name == "04"
                }).ToList()
            };
            // These are options the SDK takes beside the order; with no incoterm, its name is
            // passed as null.
            var config = new List<ConfigInfo> { Config("Insurance", order.InsuranceValue), Config("Currency", order.Currency), Config("LengthUnit", order.LengthUnit), Config("Incoterm", order.Incoterm?.Name) };
            // With no channel chosen, the service code is passed as null.
            var json = DHLSystem.GetSystemJsonData(auth, order.OrderChannel?.Code, info, config);
            string reply;
            using (var wc = new NewWebClient(10000))
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The body is sent and the reply is read as UTF-8 in one POST; the client is
                // disposed right after.
                reply = Encoding.UTF8.GetString(wc.UploadData(GetSubmitUri(), "POST", Encoding.UTF8.GetBytes(json)));
            }
            var bd = JObject.Parse(reply).Value<JObject>("labelResponse").Value<JObject>("bd");
            var status = bd.Value<JObject>("responseStatus");
            // Any code other than "200" throws with the message and each detail joined by ";". For
            // example, message M with details A and B gives "M;A;B"; without a details array the
            // message stands alone.
            if (status.Value<string>("code") != "200")
            {
                var details = status["messageDetails"] as JArray;
                throw new Exception(status.Value<string>("message") + (details == null ? null : ";" + string.Join(";", details.Select(d => d.Value<string>("messageDetail")))));
            }
            // Without a delivery confirmation number the shipment id is the tracking number; labels are reprinted by the shipment id.
            var label = bd["labels"][0];
            var shipmentId = label.Value<string>("shipmentID");
            var trackingNumber = label.Value<string>("deliveryConfirmationNo");
            if (string.IsNullOrWhiteSpace(trackingNumber))
                trackingNumber = shipmentId;
            // The result records the channel name and keeps the shipment id beside the tracking
            // number; the order counts as submitted only after both are set.
            order.TrackingNumber = trackingNumber;
            order.Source.NewLogistics = new LogisticsResult2(trackingNumber, order.OrderChannel?.Name, null, null, shipmentId);
            order.IsSubmitted = true;
        }

        /// <summary>
        /// The booking's address; no file gives it, so unset the submit fails saying so.
        /// </summary>
        private static string GetSubmitUri()
        {
            var uri = ConfigurationManager.AppSettings["DHL:SubmitUri"];
            if (string.IsNullOrEmpty(uri))
                throw new Exception("DHL 运单提交地址未设置(appSettings DHL:SubmitUri)");
            return uri;
        }

        private static ConfigInfo Config(string identity, object value)
        {
            return new ConfigInfo { Identity = identity, ConfigValue = value };
        }

        private static Garnevex.Logistics.Sdk.AddressInfo Address(SendAddressInfo address)
        {
            // A missing saved address stays null rather than becoming an empty one.
            return address == null ? null : new Garnevex.Logistics.Sdk.AddressInfo
            {
                Name = address.Name,
                StreetAddress = address.StreetAddress,
                City = address.City,
                Province = address.Province,
                PostCode = address.PostCode,
                CountryCode = address.CountryCode
            };
        }
    }
}
