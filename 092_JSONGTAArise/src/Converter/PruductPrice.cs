/*
 * Formats a product's regular price for a WPF binding as the currency code, its symbol, a space,
 * and then one price or a min-max range with two decimals. Values that are not AriseProductSimply
 * yield null.
 */
using JSON.GTA.Arise.Entity;
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace JSON.GTA.Arise.Converter
{
    public class PruductPrice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AriseProductSimply)
            {
                var Product = value as AriseProductSimply;
                // MinPrice and MaxPrice are formatted directly, without GetValueOrDefault. Equal
                // values print once, so 20 and 20 in CNY gives "CNY￥ 20.00".
                if (Product.MaxPrice != Product.MinPrice)
                {
                    var sb = new StringBuilder();
                    sb.Append(Product.Currency);
                    sb.Append(Symbol(Product.Currency));
                    sb.Append(" ");
                    sb.Append(Product.MinPrice.ToString("0.00"));
                    sb.Append(" - ");
                    // Min comes first, so 5 and 8 in USD read "USD$ 5.00 - 8.00".
                    sb.Append(Product.MaxPrice.ToString("0.00"));
                    return sb.ToString();
                }
                else
                {
                    var sb = new StringBuilder();
                    sb.Append(Product.Currency);
                    sb.Append(Symbol(Product.Currency));
                    sb.Append(" ");
                    sb.Append(Product.MaxPrice.ToString("0.00"));
                    return sb.ToString();
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 根据币种符号
        /// </summary>
        /// <param name="Currency">币种</param>
        /// <returns></returns>
        private string Symbol(string Currency)
        {
            // Only USD and CNY get a symbol here; EUR and every other code leave the empty string.
            string Sb=string.Empty;
            if (Currency== "USD")
            {
                Sb = "$";

            }else if (Currency== "CNY")
            {
                Sb = "￥";

            }
            return Sb;
        }
    }
}
