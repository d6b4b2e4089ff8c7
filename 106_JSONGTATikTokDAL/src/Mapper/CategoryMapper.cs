/*
 * Converts TikTok category records between the model TikTokCategoryInfo and the entity
 * TikTokCategoryEntity, copying display name, id, leaf flag and parent id. The single-item
 * extensions do the copy, and the collection extensions map each element through them. Null input
 * gives null back at every level.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.TikTok.DAL.Entity;
using JSON.GTA.TikTok.Entity;

namespace JSON.GTA.TikTok.DAL.Mapper
{
    public static class CategoryMapper
    {
        public static TikTokCategoryEntity ToEntity(this TikTokCategoryInfo model)
        {
            // Casting to object makes this a plain reference check, skipping any == operator the
            // model type might overload.
            if ((object)model == null) { return null; }
            return new TikTokCategoryEntity()
            {
                Displayname = model.DisplayName,
                Id = model.Id,
                Isleaf = model.IsLeaf,
                Parentid = model.ParentId
            };
        }

        public static List<TikTokCategoryEntity> ToEntity(this IEnumerable<TikTokCategoryInfo> model)
        {
            if (model == null) { return null; }
            // A null element maps to a null entry in the list rather than throwing, because the
            // single-item overload returns null.
            return model.Select(x => x.ToEntity()).ToList();
        }

        public static TikTokCategoryInfo ToModel(this TikTokCategoryEntity entity)
        {
            if (entity == null) { return null; }
            return new TikTokCategoryInfo()
            {
                DisplayName = entity.Displayname,
                Id = entity.Id,
                IsLeaf = entity.Isleaf,
                ParentId = entity.Parentid
            };
        }

        public static TikTokCategoryInfo[] ToModel(this IEnumerable<TikTokCategoryEntity> entity)
        {
            if (entity == null) { return null; }
            // Like the entity direction, but this returns an array. The whole sequence is read
            // when this is called.
            return entity.Select(x => x.ToModel()).ToArray();
        }
    }
}
