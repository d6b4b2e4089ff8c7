/*
 * Builds a display string for a category path from two bound values: a nullable long category id
 * and a ProductBLL whose CurrentShop picks the category source and site. The path object from
 * GetCategoryPaths is walked down through first children and joined deepest-first. Null is
 * returned when either value is missing, the id has no value or no path is found.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace JSON.GTA.Shopee.Converter
{
    /// <summary>
    /// 获取分类名称
    /// </summary>
    public class ProductChildCategoryConverter : IMultiValueConverter
    {
        #region IMultiValueConverter 成员

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] must be boxed as a long; an id boxed as int makes this cast yield null,
            // and the converter then returns null.
            var categroyId = values[0] as long?;
            var bll = values[1] as ProductBLL;
            if (bll != null && categroyId.HasValue)
            {
                var category = ProductCategoryBLL.CreateInstance(bll.CurrentShop).GetCategoryPaths(categroyId.Value, bll.CurrentShop.ShopSite.ToString());
                if (category != null)
                {
                    return getCagegoryName(category);
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the category and then, level by level, the first child while
        /// IsEmptyAndGreaterThanZero holds for the child list. It stops after four levels, so at
        /// most five names are joined.
        /// </summary>
        private string getCagegoryName(ProductCategory category)
        {
            var names = new List<ProductCategory>();
            names.Add(category);
            if (category.ChildCategorys.IsEmptyAndGreaterThanZero())
            {
                var sub1 = category.ChildCategorys.FirstOrDefault();
                if (sub1 != null)
                {
                    names.Add(sub1);
                    if (sub1.ChildCategorys.IsEmptyAndGreaterThanZero())
                    {
                        var sub2 = sub1.ChildCategorys.FirstOrDefault();
                        if (sub2 != null)
                        {
                            names.Add(sub2);
                            if (sub2.ChildCategorys.IsEmptyAndGreaterThanZero())
                            {
                                var sub3 = sub2.ChildCategorys.FirstOrDefault();
                                if (sub3 != null)
                                {
                                    names.Add(sub3);
                                    if (sub3.ChildCategorys.IsEmptyAndGreaterThanZero())
                                    {
                                        var sub4 = sub3.ChildCategorys.FirstOrDefault();
                                        if (sub4 != null)
                                        {
                                            names.Add(sub4);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reversing puts the deepest collected category first: a chain Root → A → B becomes
            // "B<A<Root", each part being that category's ToString() text.
            names.Reverse();
            return string.Join("<", names.Select(s => s.ToString()));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
