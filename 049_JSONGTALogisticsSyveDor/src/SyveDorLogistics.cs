/*
 * Provides one logistics company's implementation of the order, label, PDF and tracking
 * operations, with the company chosen at construction. Creating orders opens LogisticsOrdersView
 * as a dialog. Each operation that calls the logistics API builds a fresh API service and uses the
 * stored default account. Label and PDF methods switch on the company to decide which package
 * identifiers to send and, for PDFs, which label template name to request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;

using JSON.GTA.API.Contract;
using JSON.LogisticsDock;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.ControlLibrary;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using JSON.GTA.BLL;
using LogisticsAccount = JSON.GTA.API.Contract.Entity.LogisticsAccount;

namespace JSON.GTA.Logistics.SyveDor
{
    class SyveDorLogistics : ILogistics2, ILogistics5
    {
        public SyveDorLogistics(LogisticsCompany company)
        {
            this.Company = company;
        }

        public LogisticsCompany Company { get; private set; }

        /// <summary>
        /// 创建物流订单
        /// </summary>
        /// <param name="datas">订单列表</param>
        /// <returns></returns>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The dialog opens only when at least one order has a receiver with a country;
            // otherwise the result is false and nothing is shown.
            if (datas.Where(d => d.Receiver != null && d.Receiver.Country != null).ToArray().Length != 0)
                return LogisticsOrdersView.ShowDialog(datas, type, this.Company);
            else return false;
        }

        /// <summary>
        /// Nothing is held that needs releasing.
        /// </summary>
        public void Dispose()
        {
        }

        #region Label

        /// <summary>
        /// 打印标签
        /// </summary>
        /// <param name="packageList"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            List<String> trackNumList = new List<String>();
            // Chooses the identifier per company: KuaYue sends "PackageCode,TrackingNumber",
            // STJKJYXGS and SyveDor send PackageCode, and companies without a case send
            // TrackingNumber.
            switch (this.Company)
            {
                case LogisticsCompany.KuaYue:
                    packageList.ToList().ForEach(t => trackNumList.Add(t.PackageCode + "," + t.TrackingNumber));
                    break;
                case LogisticsCompany.EMSKH:
                    foreach (var item in packageList)
                    {
                        // When PostAccountId contains a comma, only the part of TrackingNumber
                        // before the first comma is used, so "A1,B2" becomes "A1".
                        if (item.PostAccountId.Contains(','))
                        {
                            trackNumList.Add(item.TrackingNumber.Split(',')[0]);
                        }
                        else
                        {
                            trackNumList.Add(item.TrackingNumber);
                        }
                    }
                    break;
                case LogisticsCompany.STJKJYXGS:
                case LogisticsCompany.SyveDor:
                    packageList.ToList().ForEach(t => trackNumList.Add(t.PackageCode));
                    break;
                default:
                    packageList.ToList().ForEach(t => trackNumList.Add(t.TrackingNumber));
                    break;
            }
            // Returns true only when the print dialog itself returns true.
            return new PrintLabelView(trackNumList.ToArray(), this.Company).ShowDialog() == true;
        }

        /// <summary>
        /// 打印发货单
        /// </summary>
        /// <param name="package">包裹</param>
        /// <param name="type">单据类型</param>
        /// <returns></returns>
        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            LogisticsApi logisticsApi = LogisticsApi.CreateLogisticsService(this.Company, false);
            var trackNumList = new List<String>();
            // A blank track number is rejected before any API call.
            if (String.IsNullOrWhiteSpace(package.TrackNumber))
                throw new Exception("打印单号不能为空!");
            var printParameterLDO = new PrintParameterLDO();
            // Companies without a case here keep the default label value in the print parameters
            // and send an empty number list.
            switch (this.Company)
            {
                case LogisticsCompany.KuaYue:
                    printParameterLDO.Label = "一键打印";
                    trackNumList.Add(String.Concat(package.PackageId, ",", package.TrackNumber));
                    break;
                case LogisticsCompany.EXPEDM:
                    printParameterLDO.Label = "FILE_STORE_PDF";
                    trackNumList.Add(package.TrackNumber);
                    break;
                case LogisticsCompany.ZEPTOLAB:
                    printParameterLDO.Label = "SPSR-单号条码";
                    trackNumList.Add(package.TrackNumber);
                    break;
                case LogisticsCompany.ANJUN:
                    printParameterLDO.Label = "EUB_44_PDF_BATCH";
                    trackNumList.Add(package.TrackNumber);
                    break;
                case LogisticsCompany.EMSKH:
                    printParameterLDO.Label = "RU10X10";
                    // Uses the same comma rule as GetPrintLabels: with a comma in PostAccountId,
                    // only the first segment of TrackNumber is sent.
                    if (package.PostAccountId.Contains(','))
                    {
                        trackNumList.Add(package.TrackNumber.Split(',')[0]);
                    }
                    else
                    {
                        trackNumList.Add(package.TrackNumber);
                    }
                    break;
            }
            LogisticsAccount logisticsAccount=AccountHelper.GetAccountLDO(Company).FirstOrDefault(o => o.IsDefault);
            if (logisticsAccount == null)
            {
                throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
            }
            LogisticsAccountLDO Account=new LogisticsAccountLDO();
            if (logisticsAccount!=null)
            {
                Account.Id=logisticsAccount.AccountId;
                Account.SecretKey = logisticsAccount.AccountPassword;
            }
            // The company enum is converted to the API's company type by ToEmun before the call.
            var label = logisticsApi.PrintLabelByte(Account, printParameterLDO, trackNumList, this.Company.ToEmun<LogisticsCompanyLDO>());
            // For KuaYue the returned bytes are read as UTF-8 text and passed to getBety, and that
            // result is returned instead of the raw bytes.
            if (this.Company == LogisticsCompany.KuaYue)
                return LogisticsClientHelper.getBety(Encoding.UTF8.GetString(label));
            return label;
        }

        #endregion
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                // A new API service is created on every query, and the default account is required
                // just as for labels.
                LogisticsApi logisticsApi = LogisticsApi.CreateLogisticsService(this.Company, false);
                LogisticsAccount logisticsAccount = AccountHelper.GetAccountLDO(Company).FirstOrDefault(o => o.IsDefault);
                if (logisticsAccount == null)
                {
                    throw new Exception("未填写帐号，麻烦去提交界面填写帐号");
                }
                LogisticsAccountLDO Account = new LogisticsAccountLDO();
                if (logisticsAccount != null)
                {
                    Account.Id = logisticsAccount.AccountId;
                    Account.SecretKey = logisticsAccount.AccountPassword;
                }
                // The lookup is done by PackageCode, not TrackNumber, and only the track number
                // and shipping way from the answer are kept.
                var result = logisticsApi.QueryLogisticsInfo(new LogisticsAccountLDO() { Id = Account.Id, SecretKey = Account.SecretKey }, package.PackageCode);
                return new LogisticsResult2(result.TrackNo, result.ShippingWay);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing account, is rethrown as a new exception
                // carrying only the message.
                throw new Exception(ex.Message);
            }
        }
    }
}
