/*
 * Reads and writes warehouse items, their bindings to shop products and SKUs, and a per-SKU
 * product table, all through the shop's WarehouseProductConnectionString. Save writes an item and
 * replaces its bindings in one transaction. GetProduct(scItemId) reads the item back together with
 * those bindings. Update changes only a handful of item columns, and the ChoiceSkuProduct
 * overloads upsert and read single rows of the ProductSku table at this connection.
 */
using Dapper;
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.DAL.Mapper;
using JSON.GTA.Choice.Entity;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.DAL.Impl
{
    public class WarehouseDal : DapperDalBase, IWarehouseDal
    {
        /// <summary>
        /// Opens on the shop's warehouse connection string, so ProductSku here is the table at that
        /// connection.
        /// </summary>
        public WarehouseDal(OnlineShop currentShop)
            : base(currentShop.WarehouseProductConnectionString)
        {

        }

        /// <summary>
        /// 获取所有仓库商品
        /// </summary>
        /// <returns></returns>
        public List<ChoiceWarehouseProduct> GetAllWarehouseProduct()
        {
            string sql = " select * from WarehouseProduct ";
            // Only WarehouseProduct rows are read, and the mapper gets no RelationProduct rows.
            return ChoiceWarehouseProductEntityMapper.ToModel(Query<ChoiceWarehouseProductEntity>(sql));
        }

        /// <summary>
        /// 获取所有关系
        /// </summary>
        /// <returns></returns>
        public List<ChoiceRelationProduct> GetAllRelation()
        {
            string sql = " select * from RelationProduct ";
            // Rows map straight onto the model type with no entity mapper.
            return Query<ChoiceRelationProduct>(sql).ToList();
        }

        /// <summary>
        /// 保存一个仓库商品
        /// </summary>
        /// <param name="warehouseProduct"></param>
        public void Save(ChoiceWarehouseProduct warehouseProduct)
        {
            // A null item returns without touching the database.
            if (warehouseProduct == null)//对方没有商品
            {
                return;
            }
            // SQLite's insert or replace deletes any row that clashes on a unique key and inserts
            // the new one, so saving an existing item overwrites it whole.
            string warehouseSql = @" insert or replace into WarehouseProduct(ExtendFields,CustomsUnitPrice,TWeight,NWeight,GWeight,PackageMaterial,Color,Weight,Height,Width,Length,WhcBarCode,ItemCode,CategoryName,CategoryId,BrandName,BrandId,Title,ScItemId,Specification,IsHygroscopic,IsDanger,IncludeBattery,DangerousType,OriginBoxPackage,LogisticsAttribute,LogisticsPackagePic,SalesPackagePic) 
                                   values(@ExtendFields,@CustomsUnitPrice,@TWeight,@NWeight,@GWeight,@PackageMaterial,@Color,@Weight,@Height,@Width,@Length,@WhcBarCode,@ItemCode,@CategoryName,@CategoryId,@BrandName,@BrandId,@Title,@ScItemId,@Specification,@IsHygroscopic,@IsDanger,@IncludeBattery,@DangerousType,@OriginBoxPackage,@LogisticsAttribute,@LogisticsPackagePic,@SalesPackagePic);";

            string delRelation = " delete from  RelationProduct where ScItemId = @ScItemId ";

            string relationSql = " insert into RelationProduct(ScItemId,SkuId,ProductId,BindStatus,ReasonForUnbinding) values(@ScItemId,@SkuId,@ProductId,@BindStatus,@ReasonForUnbinding) ";
            ChoiceWarehouseProductEntity warehouseParam = ChoiceWarehouseProductEntityMapper.ToEntity(warehouseProduct);
            List<ChoiceRelationProductEntity> relationParam = ChoiceWarehouseProductEntityMapper.ToEntity(warehouseProduct.RelationProducts);
            base.ExcuteSqlWithTran((connection, tran) =>
            {
                connection.Execute(warehouseSql, warehouseParam, tran);
                // The item's bindings are deleted before the new ones are inserted, so the stored
                // set ends up equal to RelationProducts. With a null list the old bindings are
                // removed and none are added.
                connection.Execute(delRelation, new { ScItemId = warehouseProduct.ScitemId }, tran);

                if (relationParam != null)
                {
                    // Dapper inserts one RelationProduct row per element of the list.
                    connection.Execute(relationSql, relationParam, tran);
                }
                return true;
            });
        }

        /// <summary>
        /// 修改商品
        /// </summary>
        /// <param name="warehouseProduct"></param>
        public void Update(ChoiceWarehouseProduct warehouseProduct)
        {
            // Only these six columns change; the other stored fields and the item's bindings stay
            // as they were. The model's LogisticsAttributes feeds the LogisticsAttribute column.
            string sql = @" update WarehouseProduct set Title=@Title,
                                                    ItemCode=@ItemCode,
                                                    LogisticsAttribute=@LogisticsAttribute,
                                                    OriginBoxPackage=@OriginBoxPackage,
                                                    Weight=@Weight,
                                                    CustomsUnitPrice=@CustomsUnitPrice 
                                                    where ScItemId = @ScItemId";
            ExcuteSql(sql, new
            {
                ItemCode = warehouseProduct.ItemCode,
                LogisticsAttribute = warehouseProduct.LogisticsAttributes,
                OriginBoxPackage = warehouseProduct.OriginBoxPackage,
                Weight = warehouseProduct.Weight,
                CustomsUnitPrice = warehouseProduct.CustomsUnitPrice,
                Title = warehouseProduct.Title,
                ScItemId = warehouseProduct.ScitemId,
            });
        }

        /// <summary>
        /// 获取商品
        /// </summary>
        /// <param name="scItemId"></param>
        /// <returns></returns>
        public ChoiceWarehouseProduct GetProduct(long scItemId)
        {
            string sql = " select * from WarehouseProduct where ScItemId = @ScItemId ";
            // When there is no match, ToModel receives null and gives null. The item comes with
            // its bindings.
            var relations = Query<ChoiceRelationProductEntity>(" select * from RelationProduct where ScItemId = @ScItemId ", new { ScItemId = scItemId });
            return ChoiceWarehouseProductEntityMapper.ToModel(Query<ChoiceWarehouseProductEntity>(sql, new { ScItemId = scItemId }).FirstOrDefault(), relations);
        }

        /// <summary>
        /// 保存一个Sku商品
        /// </summary>
        /// <param name="choiceSkuProduct"></param>
        public void Save(ChoiceSkuProduct choiceSkuProduct)
        {
            if (choiceSkuProduct == null)
            {
                return;
            }
            // Upserts a single SKU row: an existing row that clashes on a unique key is replaced.
            const string sql = @"insert or replace into ProductSku(ProductId,SkuId,SkuAudit,ProductAudit,SkuCode,Variation,SkuSaleStatus,ProductStatus,ProductTitle,ProductImg,SkuImg) values(@ProductId,@SkuId,@SkuAudit,@ProductAudit,@SkuCode,@Variation,@SkuSaleStatus,@ProductStatus,@ProductTitle,@ProductImg,@SkuImg)";
            ExcuteSql(sql, ChoiceWarehouseProductEntityMapper.ToEntity(choiceSkuProduct));
        }

        /// <summary>
        /// 获取所有Sku商品
        /// </summary>
        /// <returns></returns>
        public List<ChoiceSkuProduct> GetAllProduct()
        {
            List<ChoiceSkuProduct> result = new List<ChoiceSkuProduct>();
            const string sql = "select * from ProductSku";
            IEnumerable<ProductSkuSimpleEntity> data = Query<ProductSkuSimpleEntity>(sql);
            // Each row becomes one model, in query order; an empty table gives an empty list.
            if (data != null)
            {
                foreach (var entity in data)
                {
                    result.Add(ChoiceWarehouseProductEntityMapper.ToModel(entity));
                }
            }
            return result;
        }

        public ChoiceSkuProduct GetProduct(long productId, long skuId)
        {
            const string sql = @" select * from ProductSku where ProductId = @ProductId and SkuId = @SkuId ";
            // Matches on both ProductId and SkuId and takes the first row; with no match the
            // mapper receives null.
            return ChoiceWarehouseProductEntityMapper.ToModel(Query<ProductSkuSimpleEntity>(sql, new { ProductId = productId, SkuId = skuId }).FirstOrDefault());
        }
    }
}
