/*
 * Defines three columns for an image list: a 100 by 100 image cell followed by the image's link
 * and name as text.
 */
using System;

namespace JSON.GTA.Excel
{
    public enum ImageExcelColumn
    {
        [ExportColumn(ExcelColumnType.Image, Title = "图片", Width = 100, Height = 100)]
        ImageURI = 10,
        [ExportColumn(ExcelColumnType.String, Title = "图片链接")]
        ImageLinking = 20,
        [ExportColumn(ExcelColumnType.String, Title = "图片名称")]
        ImageName = 30,
    }
}
