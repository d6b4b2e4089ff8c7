/*
 * Converts product categories between the AliProductCategory model and ChoiceProductCategoryEntity
 * storage records, field for field, renaming ID, ParentCategoryId and Isleaf to CategoryId,
 * ParentId and IsLeaf. The Names dictionary is stored with ToJsonData and read back as
 * Dictionary<string, string>.
 */
namespace JSON.GTA.Choice.DAL.Mapper
{
    #region using ...
    using System.Collections.Generic;
    using System.Linq;
    using JSON.GTA.Ali.Entity;
    using JSON.GTA.Choice.DAL.Entity;
    using JSON.GTA.Entity;
    #endregion

    #region  3.2 商品类目 ...

    /// <summary>
    /// Both mappers build the whole result eagerly in a list and return an array, in input order.
    /// </summary>
    public static class ChoiceProductCategoryEntityMapper
    {
        /// <summary>
        /// 商品类目
        /// </summary>
        /// <param name="aliProductCategories">阿里商品类目集合</param>
        /// <returns>商品类目集合</returns>
        public static ChoiceProductCategoryEntity[] ToEntity(this IEnumerable<AliProductCategory> aliProductCategories)
        {
            // Starting from an empty list means a null sequence maps to an empty array rather than
            // null.
            var result = new List<ChoiceProductCategoryEntity>();

            if (aliProductCategories!=null)
            {
                foreach (var aliProductCategory in aliProductCategories)
                {
                    // Each category becomes one entity, and Names is stored through ToJsonData,
                    // the form that ToModel reads back.
                    result.Add(new ChoiceProductCategoryEntity()
                    {
                        CategoryId = aliProductCategory.ID,
                        Features = aliProductCategory.Features,
                        IsLeaf = aliProductCategory.Isleaf,
                        Level = aliProductCategory.Level,
                        Names = aliProductCategory.Names.ToJsonData(),
                        ParentId = aliProductCategory.ParentCategoryId
                    });
                }
            }
            return result.ToArray();
        }

        public static AliProductCategory[] ToModel(this IEnumerable<ChoiceProductCategoryEntity> choiceProductCategoryEntities)
        {
            var result = new List<AliProductCategory>();
            // As in ToEntity, a null input falls through to an empty array.
            if (choiceProductCategoryEntities!=null)
            {
                foreach (var entity in choiceProductCategoryEntities)
                {
                    // Mirrors ToEntity field for field, with Names read back from its stored form
                    // as Dictionary<string, string>.
                    result.Add(new AliProductCategory()
                    {
                        Features = entity.Features,
                        ID = entity.CategoryId,
                        ParentCategoryId = entity.ParentId,
                        Level = entity.Level,
                        Isleaf = entity.IsLeaf,
                        Names = entity.Names.ToJsonData<Dictionary<string, string>>()
                    });
                }
            }

            return result.ToArray();
        }
    }
 
    #endregion
}
