/*
 * Shows a product's category as a '<'-joined chain of CnName values. Convert takes a category id
 * and a ProductBLL. It asks the category service for the BLL's current shop for that id's category
 * paths. getCagegoryName then walks the returned tree down its first children and reverses the
 * chain.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.Choice.Converter
{
    public class ProductChildCategoryConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be a boxed long; any other type, such as a boxed int, becomes null.
            // The result is then null, as it also is when the BLL is missing or no category comes
            // back.
            var categoryId = values[0] as long?;
            var productBLL = values[1] as ProductBLL;

            if (productBLL != null && categoryId.HasValue)
            {
                var category = ProductCategoryBLL.CreateInstance(productBLL.CurrentShop).GetCategoryPaths(categoryId.Value);
                if (category != null)
                {
                    return getCagegoryName(category);
                }
            }
            return null;
        }


        /// <summary>
        /// Collects the given node and at most three levels of first children, giving one to four
        /// names. The descent stops at the first level where IsEmptyAndGreaterThanZero returns
        /// false or the first child is null.
        /// </summary>
        private string getCagegoryName(AliProductCategory category)
        {
            List<AliProductCategory> list = new List<AliProductCategory>();

            list.Add(category);

            if (category.ChildCategories.IsEmptyAndGreaterThanZero())
            {
                var cat = category.ChildCategories.FirstOrDefault();

                if (cat != null)
                {
                    list.Add(cat);
                    if (cat.ChildCategories.IsEmptyAndGreaterThanZero())
                    {
                        var cat2 = cat.ChildCategories.FirstOrDefault();

                        if (cat2 != null)
                        {
                            list.Add(cat2);

                            if (cat2.ChildCategories.IsEmptyAndGreaterThanZero())
                            {
                                var cat3 = cat2.ChildCategories.FirstOrDefault();

                                if (cat3 != null)
                                {
                                    list.Add(cat3);
                                }
                            }
                        }
                    }
                }
            }
            // Reversing puts the deepest name first: root A with child B and grandchild C joins to
            // "C<B<A".
            list.Reverse();
            return string.Join("<", list.Select(s => s.CnName));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
