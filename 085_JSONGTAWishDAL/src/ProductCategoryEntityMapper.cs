/*
 * Copies category data field by field between the ProductCategory model and the flat CategoryModel
 * row that Dapper reads and writes. A null input yields an empty array. Child is neither read nor
 * set, so each call maps one level only, and the hierarchy survives only through ParentId.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Wish.Entity;

namespace JSON.GTA.Wish.DAL
{
    public static class ProductCategoryEntityMapper
    {
        public static CategoryModel[] ToEntity(this IEnumerable<ProductCategory> aliProductCategories)
        {
            List<CategoryModel> list = new List<CategoryModel>();
            if (aliProductCategories != null)
            {
                foreach (var p in aliProductCategories)
                {
                    list.Add(new CategoryModel()
                    {
                        CategoryId = p.CategoryId,
                        IsLeaf = p.IsLeaf,
                        ParentId = p.ParentId,
                        CategroyName = p.CategroyName
                    });
                }
            }
            return list.ToArray();
        }

        public static ProductCategory[] ToModel(this IEnumerable<CategoryModel> choiceProductCategoryEntities)
        {
            List<ProductCategory> list = new List<ProductCategory>();
            if (choiceProductCategoryEntities != null)
            {
                foreach (var p in choiceProductCategoryEntities)
                {
                    list.Add(new ProductCategory()
                    {
                        CategoryId = p.CategoryId,
                        CategroyName = p.CategroyName,
                        ParentId = p.ParentId,
                        IsLeaf = p.IsLeaf
                    });
                }
            }
            return list.ToArray();
        }
    }

    /// <summary>
    /// Its property names, including the CategroyName spelling, match the ProductCategorys columns
    /// and SQL parameters, which Dapper binds by name.
    /// </summary>
    public class CategoryModel
    {
        public long CategoryId { get; set; }

        public long ParentId { get; set; }

        public string CategroyName { get; set; }

        public bool IsLeaf { get; set; }
    }
}
