/*
 * Lists the six columns of a scan record export: tracking number, order, package, scan time,
 * logistics channel and LanShouPeopleName. They are numbered 10 to 60 and each sets IsSelected =
 * true. ScanningTime is the only DataTime column.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum LanShouPeopleExcelColumn
    {
        [ExportColumn(ExcelColumnType.String, Title = "物流单号", IsSelected = true)]
        TrackingNumber = 10,
        [ExportColumn(ExcelColumnType.String, Title = "订单号", IsSelected = true)]
        OrderID = 20,
        [ExportColumn(ExcelColumnType.String, Title = "包裹号", IsSelected = true)]
        PackageID = 30,
        [ExportColumn(ExcelColumnType.DataTime, Title = "扫描时间", IsSelected = true)]
        ScanningTime = 40,
        [ExportColumn(ExcelColumnType.String, Title = "物流渠道", IsSelected = true)]
        LogisticsManagerName = 50,
        [ExportColumn(ExcelColumnType.String, Title = "揽收人", IsSelected = true)]
        LanShouPeopleName = 60,
    }
}
