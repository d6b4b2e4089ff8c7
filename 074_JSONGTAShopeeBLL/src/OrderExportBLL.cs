/*
 * Builds the product export layout: one sheet, read from the SubDomain data source, with one
 * column for each ShopeeProductExcelColumn value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Excel;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Enum;

namespace JSON.GTA.Shopee.BLL
{
    public class OrderExportBLL
    {
        public ExportSheet[] GetSheets_product()
        {
            // Enum.GetValues sorts members by their numeric value, so columns follow that order,
            // and any new enum member becomes a new column.
            List<ExportColumn> cols = new List<ExportColumn>(ExportColumn.CreateItems(((ShopeeProductExcelColumn[])Enum.GetValues(typeof(ShopeeProductExcelColumn))).Cast<ShopeeProductExcelColumn>().ToArray()));
            ExportSheet sheet = new ExportSheet(ExportDataSource.SubDomain, cols.ToArray());
            return new ExportSheet[] { sheet };
        }


    }

}
