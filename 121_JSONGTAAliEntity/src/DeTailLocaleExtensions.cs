using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The text of a product's details in every language, as the prohibited-word check reads and clears it.
    /// </summary>
    public static class DeTailLocaleExtensions
    {
        /// <summary>
        /// The words of the html and text modules of every language's computer and mobile detail, html tags
        /// dropped, one module a line; empty when there are none.
        /// </summary>
        public static string CharacterData(this ReadOnlyCollection<DeTailLocale> details)
        {
            if (details == null)
                return string.Empty;
            return string.Join("\n", Modules(details).Select(d =>
                d is ProductDetailNewForHtml html ? Regex.Replace(html.Contents ?? string.Empty, "<[^>]+>", string.Empty)
                : (d as ProductDetailNewFroTextImage)?.Text).Where(t => !string.IsNullOrWhiteSpace(t)));
        }

        /// <summary>
        /// Replaces the pattern in the html and text modules of every language's computer and mobile detail.
        /// </summary>
        public static void Replace(this ReadOnlyCollection<DeTailLocale> details, string pattern, string replacement, RegexOptions options)
        {
            if (details == null)
                return;
            foreach (var module in Modules(details))
            {
                if (module is ProductDetailNewForHtml html && html.Contents != null)
                    html.Contents = Regex.Replace(html.Contents, pattern, replacement, options);
                else if (module is ProductDetailNewFroTextImage text && text.Text != null)
                    text.Text = Regex.Replace(text.Text, pattern, replacement, options);
            }
        }

        private static IEnumerable<ProductDetailNew> Modules(IEnumerable<DeTailLocale> details)
        {
            return details.Where(d => d != null).SelectMany(d => (d.WebDetail ?? new List<ProductDetailNew>()).Concat(d.MobileDetail ?? new List<ProductDetailNew>())).Where(m => m != null);
        }
    }
}
