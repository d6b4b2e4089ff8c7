/*
 * Copies product attribute fields one to one between stored rows and models, with list overloads
 * that map each item in input order.
 */
using JSON.GTA.Arise.DAL.Entity;
using JSON.GTA.Arise.Entity;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
namespace JSON.GTA.Arise.DAL.Mapper
{
    static class AriseProductPropertyEntityMapper
    {
        public static AriseProductProperty ToModel(this AriseProductPropertyEntity entity)         {
            return new AriseProductProperty
            {
                AttrName = entity.AttrName,
                AttrNameId = entity.AttrNameId,
                AttrValue = entity.AttrValue,
                AttrValueId = entity.AttrValueId
            };
        }

        /// <summary>
        /// Walks the input once, so a null sequence throws NullReferenceException at the foreach.
        /// </summary>
        public static List<AriseProductProperty> ToModel(this IEnumerable<AriseProductPropertyEntity> entity)
        {
            List<AriseProductProperty> models = new List<AriseProductProperty>();
            foreach (var item in entity)
            {
                models.Add(item.ToModel());
            }
              return models;
        }


        /// <summary>
        /// Stamps the same proLocalId on every row, tying them all to one product, and builds the
        /// list at once.
        /// </summary>
        public static List<AriseProductPropertyEntity> ToEntity(this IEnumerable<AriseProductProperty> models, int proLocalId) => models.Select(x => ToEntity(x, proLocalId)).ToList();

        /// <summary>
        /// ProLocalId comes from the argument, not from the model, which carries no product key
        /// here.
        /// </summary>
        public static AriseProductPropertyEntity ToEntity(this AriseProductProperty model, int proLocalId)
        {
            return new AriseProductPropertyEntity()
            {
                ProLocalId = proLocalId,
                AttrNameId = model.AttrNameId,
                AttrName = model.AttrName,
                AttrValueId = model.AttrValueId,
                AttrValue = model.AttrValue
            };
        }
    }
}
