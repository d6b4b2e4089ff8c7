/*
 * Converts warehouse products, relation products and SKU products between the database entity
 * types and the model types, copying properties one by one in both directions. Every single-item
 * converter returns null for null input. Each list converter returns null for a null list and
 * otherwise maps item by item with the single-item converter, so a null item becomes a null entry.
 * A warehouse product's relations are passed to ToModel separately and attached as
 * RelationProducts, whereas ToEntity copies only the product's own fields.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.DAL.Mapper
{
    public static class ChoiceWarehouseProductEntityMapper
    {
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="relations"></param>
        /// <returns></returns>
        public static ChoiceWarehouseProduct ToModel(this ChoiceWarehouseProductEntity entity, IEnumerable<ChoiceRelationProductEntity> relations)
        {
            if (entity == null)
            {
                return null;
            }
            ChoiceWarehouseProduct model = new ChoiceWarehouseProduct();
            model.BrandId = entity.BrandId;
            model.BrandName = entity.BrandName;
            model.CategoryId = entity.CategoryId;
            model.CategoryName = entity.CategoryName;
            model.Color = entity.Color;
            model.CustomsUnitPrice = entity.CustomsUnitPrice;
            model.DangerousType = entity.DangerousType;
            model.ExtendFields = entity.ExtendFields;
            // Here the names differ: the entity's LogisticsAttribute fills the model's
            // LogisticsAttributes.
            model.LogisticsAttributes = entity.LogisticsAttribute;
            model.GWeight = entity.GWeight;
            model.Height = entity.Height;
            model.IncludeBattery = entity.IncludeBattery;        
            model.IsDanger = entity.IsDanger;
            model.IsHygroscopic = entity.IsHygroscopic;
            model.ItemCode = entity.ItemCode;            
            model.Length = entity.Length;
            model.NWeight = entity.NWeight;
            model.OriginBoxPackage = entity.OriginBoxPackage;    
            model.PackageMaterial = entity.PackageMaterial;            
            model.ScitemId = entity.ScitemId;
            model.Specification = entity.Specification;
            model.Title = entity.Title;
            model.TWeight = entity.TWeight;
            model.Weight = entity.Weight;
            model.WhcbarCode = entity.WhcbarCode;
            model.Width = entity.Width;
            model.LogisticsPackagePic = entity.LogisticsPackagePic;
            model.SalesPackagePic = entity.SalesPackagePic;            
            // Relations are converted through the list overload. Null relations therefore leave
            // RelationProducts null rather than empty, while an empty sequence gives an empty
            // list.
            model.RelationProducts = ToModel(relations);
            return model;
        }

        /// <summary>
        /// 转换操作
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static List<ChoiceWarehouseProduct> ToModel(this IEnumerable<ChoiceWarehouseProductEntity> entity)
        {
            if (entity == null)
            {
                return null;
            }
            // Each item is converted with null relations, so products produced by this overload
            // always have RelationProducts set to null.
            return entity.Select(x =>ToModel(x,null)).ToList();
        }

        /// <summary>
        /// 转换基本信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ChoiceWarehouseProductEntity ToEntity(this ChoiceWarehouseProduct model)
        {
            if (model==null)
            {
                return null;
            }
            // RelationProducts is not copied here; relation products become entities only through
            // the List<ChoiceRelationProduct> overload.
            ChoiceWarehouseProductEntity entity = new ChoiceWarehouseProductEntity();
            entity.BrandId = model.BrandId;
            entity.BrandName = model.BrandName;
            entity.CategoryId = model.CategoryId;
            entity.CategoryName = model.CategoryName;
            entity.Color = model.Color;
            entity.CustomsUnitPrice = model.CustomsUnitPrice;
            entity.DangerousType = model.DangerousType;
            entity.ExtendFields = model.ExtendFields;
            // The model's LogisticsAttributes maps back to the entity's LogisticsAttribute,
            // mirroring ToModel.
            entity.LogisticsAttribute = model.LogisticsAttributes;
            entity.GWeight = model.GWeight;
            entity.Height = model.Height;
            entity.IncludeBattery = model.IncludeBattery;
            entity.IsDanger = model.IsDanger;
            entity.IsHygroscopic = model.IsHygroscopic;
            entity.ItemCode = model.ItemCode;
            entity.Length = model.Length;
            entity.NWeight = model.NWeight;
            entity.OriginBoxPackage = model.OriginBoxPackage;
            entity.PackageMaterial = model.PackageMaterial;
            entity.ScitemId = model.ScitemId;
            entity.Specification = model.Specification;
            entity.Title = model.Title;
            entity.TWeight = model.TWeight;
            entity.Weight = model.Weight;
            entity.WhcbarCode = model.WhcbarCode;
            entity.Width = model.Width;
            entity.LogisticsPackagePic = model.LogisticsPackagePic;
            entity.SalesPackagePic = model.SalesPackagePic;

            return entity;
        }

        public static List<ChoiceRelationProduct> ToModel(this IEnumerable<ChoiceRelationProductEntity> relations)
        {
            if (relations == null)
            {
                return null;
            }
            // The lambda's argument is a single ChoiceRelationProductEntity, so the call binds to
            // the single-item overload and not back to this method.
            return relations.Select(x =>ToModel(x)).ToList();
        }

        public static List<ChoiceRelationProductEntity> ToEntity(this List<ChoiceRelationProduct> models)
        {
            if (models == null)
            {
                return null;
            }
            // Returns a new list of newly built entities, so later changes to the list or its
            // entities do not alter the models.
            return models.Select(x => ToEntity(x)).ToList();
        }

        /// <summary>
        /// 转换操作
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static ChoiceRelationProductEntity ToEntity(this ChoiceRelationProduct model)
        {
            if (model == null)
            {
                return null;
            }
            // Both relation converters copy the same five fields, so a model sent through ToEntity
            // and back through ToModel keeps all of them.
            ChoiceRelationProductEntity entity = new ChoiceRelationProductEntity();
            entity.Bindstatus = model.Bindstatus;
            entity.Productid = model.Productid;
            entity.Skuid = model.Skuid;
            entity.ReasonForUnbinding = model.ReasonForUnbinding;
            entity.ScItemId = model.ScItemId;
            return entity;
        }

        /// <summary>
        /// 转换操作
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ChoiceRelationProduct ToModel(this ChoiceRelationProductEntity entity)
        {
            if (entity == null)
            {
                return null;
            }
            ChoiceRelationProduct model = new ChoiceRelationProduct();
            model.Bindstatus = entity.Bindstatus;
            model.Productid = entity.Productid;
            model.Skuid = entity.Skuid;
            model.ScItemId = entity.ScItemId;
            model.ReasonForUnbinding = entity.ReasonForUnbinding;
            return model;
        }


        /// <summary>
        /// Copies a SKU product into the flat ProductSkuSimpleEntity shape. The eleven fields
        /// copied here are the same eleven that ToModel copies back.
        /// </summary>
        public static ProductSkuSimpleEntity ToEntity(this ChoiceSkuProduct model)
        {
            if (model == null)
            {
                return null;
            }
            ProductSkuSimpleEntity entity = new ProductSkuSimpleEntity();
            entity.ProductAudit = model.ProductAudit;
            entity.ProductId = model.ProductId;
            entity.ProductStatus = model.ProductStatus;
            entity.ProductTitle = model.ProductTitle;
            entity.SkuAudit = model.SkuAudit;
            entity.SkuCode = model.SkuCode;
            entity.SkuId = model.SkuId;
            entity.SkuSaleStatus = model.SkuSaleStatus;
            entity.Variation = model.Variation;
            entity.ProductImg = model.ProductImg;
            entity.SkuImg = model.SkuImg;
            return entity;
        }


        /// <summary>
        /// The parameter and local names run opposite to their types here: model is the entity
        /// being read and entity is the ChoiceSkuProduct returned.
        /// </summary>
        public static ChoiceSkuProduct ToModel(this ProductSkuSimpleEntity model)
        {
            if (model == null)
            {
                return null;
            }
            ChoiceSkuProduct entity = new ChoiceSkuProduct();
            entity.ProductAudit = model.ProductAudit;
            entity.ProductId = model.ProductId;
            entity.ProductStatus = model.ProductStatus;
            entity.ProductTitle = model.ProductTitle;
            entity.SkuAudit = model.SkuAudit;
            entity.SkuCode = model.SkuCode;
            entity.SkuId = model.SkuId;
            entity.SkuSaleStatus = model.SkuSaleStatus;
            entity.Variation = model.Variation;
            entity.ProductImg = model.ProductImg;
            entity.SkuImg = model.SkuImg;

            return entity;
        }

        public static List<ChoiceSkuProduct> ToModel(this IEnumerable<ProductSkuSimpleEntity> model)
        {
            if (model == null)
            {
                return null;
            }
            // Each SKU row is converted through the single-item ToModel above. A null sequence
            // gives null, not an empty list.
            return model.Select(x => ToModel(x)).ToList();
        }
    }
}
