/*
 * Implements the logistics-provider interfaces for one carrier, handing login checks, account
 * lookup, the service client and label addresses to Helper. Tracking queries and label printing
 * use the account marked IsDefault from Helper.GetAccounts. Order submission instead uses
 * Helper.GetCusPas, whose first entry must parse as an integer customer id and whose second is
 * sent alongside it. Batch creation goes to a dialog, while single submission wraps the order in a
 * CalreviaOrder, maps it to a service request and writes the result back onto the source order.
 * Most failures are shown as a message or stored as an error and end in null or false; GetPdfLabel
 * throws when login validation fails.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JSON.GTA.API;
using JSON.GTA.Logistics.Calrevia.Service;
using JSON.GTA.ControlLibrary;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.Calrevia
{
    /// <summary>
    /// Btdair包裹物流
    /// </summary>
    public class CalreviaLogistics : ILogistics2, IDisposable, ILogistics4, ILogistics5
    {
        public LogisticsCompany Company { get { return LogisticsCompany.CalreviaLogistics; } }
        public bool IsSetAccount { get { return true; } }

        /// <summary>
        /// The whole batch goes to the CreateOrder dialog, and its bool result is returned
        /// unchanged.
        /// </summary>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// Returns null when login validation fails, when no default account exists or when the
        /// service call throws; the last two cases also show a message.
        /// </summary>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            if (Helper.ValidationLogin())
            {
                try
                {
                    var current = Helper.GetAccounts().FirstOrDefault(o => o.IsDefault);
                    if (current != null)
                    {
                        // The default account's Name is parsed as the numeric customer id and its
                        // Value is the second credential; a non-numeric Name throws
                        // FormatException, which the catch below shows as a message.
                        var new_result = Helper.Create().GetLogisticsInfo(int.Parse(current.Name), current.Value, package.PackageCode);
                        // 0 sits where submit passes the declared amount, so a queried result
                        // carries no amount.
                        return new LogisticsResult2(new_result.TrackingNumber, new_result.ShippingWay, 0, new_result.Weight, new_result.PostAccountId,
                            new_result.PostAccountName, new_result.PostAccountAddress, new_result.ReturnPostOffice);
                    }
                    MessageBoxHelper.ShowMessage("请输入账号");
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Both a default account and a passing login check are needed to open the dialog; the
        /// result is true only when the dialog returns true.
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            try
            {
                var account = Helper.GetAccounts().FirstOrDefault(o => o.IsDefault);
                if (Helper.ValidationLogin() && account != null)
                {
                    // Tracking numbers and package codes are both taken from the same package
                    // array.
                    var w = new PrintLabels(LogisticsHelper.GetTrackingNumberList(packageList), LogisticsHelper.GetPackageCodeList(packageList).ToArray());
                    return w.ShowDialog() == true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Downloads the label for a single tracking number and buffers the whole response in
        /// memory before returning it.
        /// </summary>
        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            if (Helper.ValidationLogin())
            {
                var request = WebRequest.Create(Helper.GetLableUri(new string[] { package.TrackNumber }));
                using (var response = request.GetResponse())
                using (var reader = new MemoryStream())
                {
                    var length = 2048;
                    var buffer = new byte[length];
                    int read;
                    using (Stream sr = response.GetResponseStream())
                    {
                        while (true)
                        {
                            read = sr.Read(buffer, 0, length);
                            // A zero-byte read ends the loop once the buffer holds at least
                            // ContentLength bytes, and throws if fewer arrived; if the server
                            // reports -1 (unknown length), the first zero read stops it.
                            if (read > 0)
                                reader.Write(buffer, 0, read);
                            else if (reader.Length >= response.ContentLength)
                                break;
                            else
                                throw new IOException("Response ended before the declared content length.");
                        }
                        return reader.ToArray();
                    }
                }
            }
            // Reached only when login validation fails, so callers get an exception here rather
            // than null.
            throw new UnlicensedException();
        }

        public bool ValidationLogin()
        {
            return Helper.ValidationLogin();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// A fresh wrapper is built from the order, so IsSubmitted starts false and every field is
        /// reloaded by Reset.
        /// </summary>
        public LogisticsResult2 SubmitSingle(LogisticsOrder2 order, ShopType shopType)
        {
            return submit(new CalreviaOrder(order), order);
        }

        /// <summary>
        /// Returns null when not logged in, when this wrapper is already submitted or when creation
        /// fails; in the last case the wrapper's ErrorMessage is copied to the source order's
        /// Message.
        /// </summary>
        internal LogisticsResult2 submit(CalreviaOrder order, LogisticsOrder2 orderSource)
        {
            if (Helper.ValidationLogin())
            {
                if (order.IsSubmitted)
                    return null;

                var account = Helper.GetCusPas();
                var client = Helper.Create();
                var request = new Service.LogisticsOrder();
                // OrderId, TrackingNumber and Id all take the old tracking number, not the order
                // number held in Id.
                request.OrderId = order.TrackNum;
                request.City = order.City;
                request.Country = order.Country;
                request.DeclareAmount = order.DeclareAmount;
                request.DeclareWeight = order.DeclareWeight;
                request.Email = order.Email;
                request.TrackingNumber = order.TrackNum;
                request.Id = order.TrackNum;
                request.Name = order.Contact;
                request.Mobile = order.Tel;
                request.Phone = order.Phone;
                request.Postcode = order.PostCode;
                request.Province = order.Province;
                request.Remark = order.Remark;
                // The shipping way comes from the source order's third channel code, not from the
                // wrapper's Channel property.
                request.ShippingWay = orderSource.ThirdChannel.ChannelCode;
                request.Street = order.Street;
                request.TaxID = order.Duty;

                var products = new List<Service.LogisticsOrderProduct>();
                foreach (var product in order.ContainProduct)
                {
                    products.Add(new Service.LogisticsOrderProduct()
                    {
                        GoodsCn = product.CustomsTitleCn,
                        GoodsEn = product.CustomsTitleEn,
                        HsCode = product.HsCode,
                        TotalWeight = product.Quantity * product.Weight,
                        Name = product.CustomsTitleEn,
                        Qtd = product.Quantity,
                        Sku = product.Sku,
                        SkuPriperties = product.SkuProperties,
                        UnitPrice = product.DeclareValue,
                        Unit = product.Unit,
                        Remark = product.Remark
                    });
                }
                request.Remark = string.Empty;
                request.Products = products.ToArray();

                try
                {
                    int customerId = 0;
                    // account[0] must parse as the integer customer id; account[1] is sent with it
                    // as the second credential.
                    if (int.TryParse(account[0], out customerId))
                    {
                        var result = client.CreateOrder(customerId, account[1], request);
                        // Marking both wrapper and source as submitted makes a repeat call with
                        // this wrapper return null at the check above.
                        order.IsSubmitted = true;
                        // Only the tracking number and post-office fields come from the service;
                        // the channel name, amount and weight come from local data.
                        order.Source.NewLogistics = new LogisticsResult2(result.TrackingNumber, orderSource.ThirdChannel.ChannelName, order.DeclareAmount, order.DeclareWeight,
                            result.PostAccountId, result.PostAccountName, result.PostAccountAddress, result.ReturnPostOffice);
                        orderSource.IsSubmited = true;
                        return order.Source.NewLogistics;
                    }
                    // Reached only when the customer id does not parse as an integer.
                    order.ErrorMessage = "授权Id只能为数字";
                }
                catch (Exception ex)
                {
                    order.ErrorMessage = ex.Message;
                }
                orderSource.Message = order.ErrorMessage;
            }
            return null;
        }

        public void SetAccouct(Window owner)
        {
        }
    }
}
