/*
 * Turns a description string into a hint that shows its character count and the number of image
 * tags found by the StaticConfiguration.HtmlImgSrc pattern, next to fixed limits of 10000
 * characters and 30 images.
 */
namespace JSON.GTA.TikTok.Converter
{
    using System;
    using JSON.GTA.Entity;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Data;

    /// <summary>
    /// 描述字符数与图片数提示转换
    /// </summary>
    internal class DescriptionConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
		    CultureInfo culture)
        {
            string description = value as string;
            int textLength = 0;
            int image = 0;

            if (!string.IsNullOrWhiteSpace(description))
            {
                // This counts every character, markup included. For example, "<p>hi</p>" counts as
                // 9.
                textLength = description.Length;

                Regex imgRegex = new Regex(StaticConfiguration.HtmlImgSrc);
                if (imgRegex.IsMatch(description))
                {
                    foreach (Match match in imgRegex.Matches(description))
                    {
                        image += 1;
                    }
                }
            }
            // The limits in the message are fixed text and are not compared with the counts. Null
            // or whitespace input shows 0 for both counts.
            return string.Format("限制10000字符，当前{0} 字符，限制30 张图片，当前{1}张", textLength, image);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
