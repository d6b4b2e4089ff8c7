/*
 * Formats a product's price for display as the shop currency code, its symbol and either a single
 * price or a min-to-max range. Both the currency and the symbol come from AppContext.CurrentShop,
 * and ConvertBack is not supported.
 */
using JSON.GTA.TikTok.Entity;
using System;
using System.Linq;
using System.Text;
using System.Windows.Data;

namespace JSON.GTA.TikTok.Converter
{
    /// <summary>
    /// 产品价格转换
    /// </summary>
    public class PruductPrice : IValueConverter
    {
        /// <summary>
        /// 转换方法
        /// </summary>
        /// <param name="value">绑定源生成的值</param>
        /// <param name="targetType">预期类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">区域设置</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value other than a TikTokProductSimply, including null, converts to null.
            if (value is TikTokProductSimply)
            {
                var data = value as TikTokProductSimply;

                // A range is shown only when the two prices differ. For USD with a minimum of 5
                // and a maximum of 12.5 the result is "USD$ 5.00 - 12.50"; for equal prices it is
                // "USD$ 12.50".
                if (data.MaxPrice != data.MinPrice)
                {
                    StringBuilder priceText = new StringBuilder();
                    priceText.Append(AppContext.CurrentShop.Currency);
                    priceText.Append(this.Symbol(AppContext.CurrentShop.Currency));
                    priceText.Append(" ");
                    // ToString("0.00") uses the current thread culture, not the culture parameter,
                    // so the decimal separator follows the machine setting.
                    priceText.Append(data.MinPrice.ToString("0.00"));
                    priceText.Append(" - ");
                    priceText.Append(data.MaxPrice.ToString("0.00"));
                    return priceText.ToString();
                }
                else
                {
                    StringBuilder priceText = new StringBuilder();
                    priceText.Append(AppContext.CurrentShop.Currency);
                    priceText.Append(this.Symbol(AppContext.CurrentShop.Currency));
                    priceText.Append(" ");
                    priceText.Append(data.MaxPrice.ToString("0.00"));
                    return priceText.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// 转换方法
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 币种符号转换。
        /// </summary>
        /// <param name="Currency"></param>
        /// <returns></returns>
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
            else if (Currency == "SGD")
            {
                symbol = "$";
            }
            else if (Currency == "IDR")
            {
                symbol = "Rp";
            }
            else if (Currency == "PHP")
            {
                symbol = "₱";
            }
            else if (Currency == "VND")
            {
                symbol = "₫";
            }
            else if (Currency == "MYR")
            {
                symbol = "$";
            }
            else if (Currency == "THB")
            {
                symbol = "฿";
            }
            else if (Currency == "GBP")
            {
                symbol = "￡";
            }

            // Unknown codes and null give an empty string, so a shop currency of EUR would show as
            // "EUR 3.00" with no symbol.
            return symbol;
        }

    }



}
