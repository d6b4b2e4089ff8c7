/*
 * Turns a category id and a ProductBLL, supplied together by a WPF multi-binding, into one display
 * string of category names. Convert looks up the category path for the product's current shop.
 * getCagegoryName then walks down from the returned node, taking the first child at each level,
 * and joins the names from deepest to top. A missing input or lookup result yields null, so the
 * binding shows nothing.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.Arise.Converter
{
    public class ProductChildCategoryConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as long? cast gives null for anything but a boxed long, which sends the method
            // to the final null return.
            var cateid = values[0] as long?;
            var pro = values[1] as ProductBLL;
            if (pro != null && cateid.HasValue)
            {
                // The category instance is created for the shop held by the ProductBLL; a null
                // path result means no name is returned.
                var category = ProductCategoryBLL.CreateInstance(pro.CurrentShop).GetCategoryPaths(cateid.Value);
                if (category != null)
                {
                    return this.getCagegoryName(category);

                }
            }
            return null;
        }

        /// <summary>
        /// Collects the node and at most four descendants. It steps only into the first child at
        /// each level and stops when a level's Children fail IsEmptyAndGreaterThanZero or the first
        /// child is null.
        /// </summary>
        private string getCagegoryName(AriseProductCategory category)
        {
            var categoryNames = new List<AriseProductCategory>();
            categoryNames.Add(category);
            if (category.Children.IsEmptyAndGreaterThanZero())
            {
                var child = category.Children.FirstOrDefault();
                if (child != null)
                {
                    categoryNames.Add(child);

                    if (child.Children.IsEmptyAndGreaterThanZero())
                    {
                        var child1 = child.Children.FirstOrDefault();
                        if (child1 != null)
                        {
                            categoryNames.Add(child1);
                            if (child1.Children.IsEmptyAndGreaterThanZero())
                            {
                                var child2 = child1.Children.FirstOrDefault();
                                if (child2 != null)
                                {
                                    categoryNames.Add(child2);
                                    if (child2.Children.IsEmptyAndGreaterThanZero())
                                    {
                                        var child3 = child2.Children.FirstOrDefault();
                                        if (child3 != null)
                                        {
                                            categoryNames.Add(child3);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reversing puts the deepest name first, so a path Electronics, Phones, Cases becomes
            // "Cases<Phones<Electronics".
            categoryNames.Reverse();
            return string.Join("<", categoryNames.Select(s => s.CategoryName));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
