/*
 * Formats a ChoiceProductSimply's price as currency code, currency symbol, a space, and then
 * either a min–max range or a single price, each with two decimals. Any other bound value yields
 * null.
 */
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace JSON.GTA.Choice.Converter
{
    public class PruductPrice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is JSON.GTA.Choice.Entity.ChoiceProductSimply)
            {
                ChoiceProductSimply pd = value as ChoiceProductSimply;
                // Example: Currency "USD", MinPrice 3.5 and MaxPrice 10 give "USD$ 3.50 - 10.00".
                // With both prices at 10, the else branch gives "USD$ 10.00".
                if (pd.MaxPrice != pd.MinPrice)
                {
                    var sb = new StringBuilder();
                    sb.Append(pd.Currency);
                    sb.Append(Symbol(pd.Currency));
                    sb.Append(" ");
                    // The "0.00" format always shows two decimals and rounds beyond that, so 3.456
                    // becomes 3.46.
                    sb.Append(pd.MinPrice.ToString("0.00"));
                    sb.Append(" - ");
                    sb.Append(pd.MaxPrice.ToString("0.00"));
                    return sb.ToString();
                }
                else
                {
                    var sb = new StringBuilder();
                    sb.Append(pd.Currency);
                    sb.Append(Symbol(pd.Currency));
                    sb.Append(" ");
                    sb.Append(pd.MaxPrice.ToString("0.00"));
                    return sb.ToString();
                }
            }
            else
            {
                return null;
            }
        }
        private static double CalcBulkPrice(double price, int discount)
        {
            return (price * (100 - discount) / 100);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps only "USD" and "CNY" to a symbol. Every other code, including null, gets an empty
        /// string, so the output then shows just the code.
        /// </summary>
        private string Symbol(string Currency)
        {
            string symbol = string.Empty;
            if (Currency == "USD")
            {
                symbol = "$";

            }
            else if (Currency == "CNY")
            {
                symbol = "￥";
            }
            return symbol;
        }
    }
}
