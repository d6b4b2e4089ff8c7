/*
 * WPF one-way converter that renders a PMSProduct's price for display. When its SKU price list
 * passes IsEmptyAndGreaterThanZero, the result is the lowest-to-highest SKU price range; otherwise
 * it is the product's own Price. Any other input yields null.
 */
using JSON.GTA.API.Contract;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace JSON.GTA.PMS.Converter
{
    /// <summary>
    /// UI产品价格转换器，带SKU时，价格为一个范围，否则就为价格本身
    /// </summary>
    public class PruductPrice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PMSProduct)
            {
                var pmsProduct = value as PMSProduct;
                if (pmsProduct.PriceSkuList.IsEmptyAndGreaterThanZero())
                {
                    StringBuilder sb = new StringBuilder();
                    // Min and Max scan the same Price projection; e.g. SKU prices 9.5, 12 and 10
                    // give "9.50 - 12.00", while all-equal prices such as 5 and 5 collapse to the
                    // single "5.00".
                    var minPrice = pmsProduct.PriceSkuList.Select(s => s.Price).Min();
                    var maxPrice = pmsProduct.PriceSkuList.Select(s => s.Price).Max();
                    if(minPrice != maxPrice)
                    {
                        sb.Append(minPrice.ToString("0.00"));
                        sb.Append(" - ");
                        sb.Append(maxPrice.ToString("0.00"));
                    }
                    else
                        sb.Append(maxPrice.ToString("0.00"));
                    return sb.ToString();
                }
                else
                {
                    // No format string here, so this fallback does not get the fixed two decimals
                    // the SKU branch uses.
                    return pmsProduct.Price.ToString();
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
