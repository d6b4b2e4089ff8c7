/*
 * Builds a category path label from a category id and a ProductBLL, taken in that order from the
 * multi-binding. It looks up the category through the shop's ProductCategoryBLL, follows the first
 * child downward, and joins the names deepest-first with "<". It returns null when either input is
 * missing or the lookup finds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.Converter
{
    public class ProductChildCategoryConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as long? cast works only on a boxed long; a boxed int or any other type gives
            // null here, and the converter then returns null.
            var categoryId = values[0] as long?;
            var productBll = values[1] as ProductBLL;

            if (productBll != null && categoryId.HasValue)
            {
                var parentCategory = ProductCategoryBLL.CreateInstance(productBll.CurrentShop).GetCategoryPaths(categoryId.Value);
                if (parentCategory != null)
                {
                    return getCagegoryName(parentCategory);
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the given category plus at most four levels below it, always taking the first
        /// child at each level. Descent stops when IsEmptyAndGreaterThanZero is false for a level's
        /// children or when the first child is null, so at most five names are joined.
        /// </summary>
        private string getCagegoryName(LazadaProductCategory category)
        {
            var source = new List<LazadaProductCategory>();
            source.Add(category);
            if (category.Children.IsEmptyAndGreaterThanZero())
            {
                var child = category.Children.FirstOrDefault();
                if (child != null)
                {
                    source.Add(child);
                    if (child.Children.IsEmptyAndGreaterThanZero())
                    {
                        var child2 = child.Children.FirstOrDefault();
                        if (child2 != null)
                        {
                            source.Add(child2);
                            if (child2.Children.IsEmptyAndGreaterThanZero())
                            {
                                var child3 = child2.Children.FirstOrDefault();
                                if (child3 != null)
                                {
                                    source.Add(child3);
                                    if (child3.Children.IsEmptyAndGreaterThanZero())
                                    {
                                        var child4 = child3.Children.FirstOrDefault();
                                        if (child4 != null)
                                            source.Add(child4);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After the reversal the deepest category comes first. For example, a path A → B → C
            // becomes "C<B<A".
            source.Reverse();
            return string.Join("<", source.Select(s => s.ToString()));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
