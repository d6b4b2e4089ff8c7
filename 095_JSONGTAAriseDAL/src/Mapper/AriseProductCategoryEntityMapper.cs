/*
 * Extension methods that turn category entities read from the database into AriseProductCategory
 * models by copying six fields one to one, either for a single entity or for a whole sequence.
 */
using JSON.GTA.Arise.DAL.Entity;
using JSON.GTA.Arise.Entity;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Arise.DAL.Mapper
{
    internal static class AriseProductCategoryEntityMapper
    {
        /// <summary>
        /// Maps each element through the single-entity overload and materializes the result at
        /// once, so the returned list no longer depends on the source sequence.
        /// </summary>
        public static List<AriseProductCategory> ToModel(this IEnumerable<AriseProductCategoryEntity> entity)
        {
            return entity.Select(x => x.ToModel()).ToList();
        }

        public static AriseProductCategory ToModel(this AriseProductCategoryEntity entity)
        {
            return new AriseProductCategory()
            {
                CategoryCnName = entity.CategoryCnName,
                CategoryId = entity.CategoryId,
                CategoryName = entity.CategoryName,
                CategoryLevel = entity.CategoryLevel,
                Leaf = entity.Leaf,
                ParentId = entity.ParentId
            };
        }

    }
}
