/*
 * Plugs the Etg56 carrier into the ILogistics2 contract by opening its dialogs: order creation
 * goes to CreateOrder, label printing goes to PrintLabels, and tracking queries are not supported.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.Etg56 {
    public class Etg56Logistics : ILogistics2, System.IDisposable {

        public LogisticsCompany Company {
            get { return LogisticsCompany.Etg56; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type) {
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type) {
            // Callers cannot use tracking for this carrier; every call throws.
            throw new NotSupportedException();
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type) {
            // Only each package's PackageCode is passed to the print dialog.
            List<string> packageCodeList = new List<string>();
            foreach(LogisticsPackage item in packageList) {
                packageCodeList.Add(item.PackageCode);
            }
            var printLabels = new PrintLabels(packageCodeList.ToArray());
            var dialogResult = printLabels.ShowDialog();
            // A dialog closed with a null result counts as false.
            return dialogResult != null && (bool) dialogResult;
        }

        public void Dispose() {
        }
    }
}
