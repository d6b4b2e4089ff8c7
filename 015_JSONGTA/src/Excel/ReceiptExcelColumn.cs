/*
 * Column set for the parcel receipt export. All five members are String columns with IsSelected =
 * true, valued 10 to 50 in steps of 10, and only PackageID also sets a Height, 20.
 */
using System;
using JSON.GTA.GtaAttribute;

namespace JSON.GTA.Excel
{
    /// <summary>
    /// 小包单导出格式实体类
    /// </summary>
    public enum ReceiptExcelColumn
    {
        /// <summary>
        /// 包裹号
        /// </summary>
        [ExportColumn(ExcelColumnType.String, Title = "包裹号", IsSelected = true, Height = 20)]
        PackageID = 10,

        [ExportColumn(ExcelColumnType.String, Title = "运单号", IsSelected = true)]
        OrderWaybill = 20,

        [ExportColumn(ExcelColumnType.String, Title = "LP单号", IsSelected = true)]
        OrderLPId = 30,

        [ExportColumn(ExcelColumnType.String, Title = "店铺名", IsSelected = true)]
        ShopName = 40,

        [ExportColumn(ExcelColumnType.String, Title = "交接仓", IsSelected = true)]
        TransferWarehouse = 50,
    }
}
