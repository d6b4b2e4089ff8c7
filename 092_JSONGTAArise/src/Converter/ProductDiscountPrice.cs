/*
 * Formats a product's discount price range for a WPF binding as the currency code, its symbol, a
 * space, and then either one price or a min-max range with two decimals. Symbol supplies the
 * symbol, and any value that is not an AriseProductSimply yields null.
 */
using JSON.GTA.Arise.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace JSON.GTA.Arise.Converter
{
    public class ProductDiscountPrice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is AriseProductSimply)
            {
                var Product = value as AriseProductSimply;
                var MinDis = Product.MinDiscountPrice;
                var MaxDis = Product.MaxDiscountPrice;
                // Equal bounds, including both being null, print a single price. For USD with 9.5
                // and 12, the range branch yields "USD$ 9.50 - 12.00".
                if (MaxDis != MinDis)
                {
                    var sb = new StringBuilder();
                    sb.Append(Product.Currency);
                    sb.Append(Symbol(Product.Currency));
                    sb.Append(" ");
                    // A null bound prints as 0.00 through GetValueOrDefault.
                    sb.Append(Product.MinDiscountPrice.GetValueOrDefault().ToString("0.00"));
                    sb.Append(" - ");
                    sb.Append(Product.MaxDiscountPrice.GetValueOrDefault().ToString("0.00"));
                    return sb.ToString();
                }
                else
                {
                    var sb = new StringBuilder();
                    sb.Append(Product.Currency);
                    sb.Append(Symbol(Product.Currency));
                    sb.Append(" ");
                    sb.Append(Product.MaxDiscountPrice.GetValueOrDefault().ToString("0.00"));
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
            // USD, CNY and EUR are the only codes given a symbol. Any other value, null included,
            // keeps the empty string, so the text holds just the code and a space.
            string Sb = string.Empty;
            if (Currency == "USD")
            {
                Sb = "$";

            }
            else if (Currency == "CNY")
            {
                Sb = "￥";

            }
            else if (Currency == "EUR")
            {
                Sb = "€";

            }
            return Sb;
        }
    }
}
