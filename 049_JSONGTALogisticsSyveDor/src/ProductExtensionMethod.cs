/*
 * Converts LogisticsProduct2 items into editable OrderProductLDO lines, applying company-specific
 * declared values and a unit list read from a workbook. It also reads and overwrites the
 * IsUpload.txt file under the Logistics folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.LogisticsDock;
using JSON.GTA.Logistics.SyveDor.Properties;
using JSON.GTA;

namespace JSON.GTA.Logistics.SyveDor
{
    /// <summary>
    /// Product操作扩展类
    /// </summary>
    public static class ProductExtensionMethod
    {
        /// <summary>
        /// Computed once, when the type is first used.
        /// </summary>
        public static string path = Path.Combine(JSON.GTA.AppUtility.ExecPath, "Logistics", "IsUpload.txt");

        /// <summary>
        /// 转换Product列表到ProductListLDO
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static ObservableCollection<OrderProductLDO> ToProductListLDO(this List<LogisticsProduct2> list, LogisticsCompany company)
        {
            var listLDO = new ObservableCollection<OrderProductLDO>();
            if (list != null)
            {
                list.ForEach(t => listLDO.Add(t.ToProductLDO(company)));
            }
            return listLDO;
        }

        /// <summary>
        /// 转换Product到OrderProductLDO
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public static OrderProductLDO ToProductLDO(this LogisticsProduct2 product, LogisticsCompany company)
        {
            try
            {
                var ldo = new OrderProductLDO();

                // Missing declared values become zero.
                ldo.DeclareValue = product.DeclareValue.HasValue ? (decimal)product.DeclareValue.Value : decimal.Zero;
                ldo.DeclareWeight = product.DeclareWeight.HasValue ? (decimal)product.DeclareWeight.Value : decimal.Zero;

                // For 梦幻冠盟 the declared value is multiplied by six and made editable, so 2.5
                // becomes 15.
                if (company == LogisticsCompany.梦幻冠盟)
                {
                    ldo.DeclareValue = ldo.DeclareValue * 6;
                    ldo.IsEditDeclareValue = true;
                }
                ldo.HSCode = product.HsCode;
                ldo.ImageUri = product.ImageUri;
                ldo.Distribution = product.SkuCode;
                ldo.ProductUri = product.Title;
                // ProductUri ends up as a fixed item URL built from SkuCode and ProductId, so
                // SkuCode A1 with ProductId 99 gives .../item/A1/99.html.
                ldo.ProductUri = string.Format("https://www.aliexpress.com/item/{0}/{1}.html", product.SkuCode, product.ProductId);
                ldo.OrderID = product.OrderId;
                ldo.ProductId = product.ProductId;
                ldo.ProductName = product.Title;
                ldo.Quantity = product.Quantity;
                ldo.Remark = product.Remark;
                ldo.SkuCode = product.SkuCode?.Replace("\"", " ");
                ldo.SkuProperties = product.SkuProperties;
                ldo.TradeNameCn = product.TradeNameCn?.Replace("\"", " ");
                ldo.TradeNameEn = product.TradeNameEn?.Replace("\"", " ");

                // The unit workbook is read again for every product; when it is missing, a message
                // is shown and Units and Unit stay unset. Unit defaults to the seventh entry,
                // index 6.
                var units = AccountHelper.GetConfigPath();
                if (units != null)
                {
                    ldo.Units = new ObservableCollection<string>(units);
                    ldo.Unit = ldo.Units[6];
                }

                ldo.UnitPrice = product.UnitPrice.ToString();

                return ldo;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the whole file as one string; read errors reach the caller.
        /// </summary>
        public static string GetReadLine()
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates the file or replaces its entire contents.
        /// </summary>
        public static void Writes(string content)
        {
            File.WriteAllText(path, content);
        }
    }
}
