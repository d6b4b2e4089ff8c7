/*
 * Stores a shop's products and their skus in the Product and ProductSkus tables, linked by
 * ProductSkus.ProLocalId to Product.Id. Save inserts the product, reads back its new SQLite rowid
 * and stamps it on every sku before inserting them, all in one transaction. UpdateProduct rewrites
 * the product row and replaces its skus as a whole. Reads go through ProductMapper, which also
 * receives the caller's member marks. Deletion either removes rows from both tables or only sets
 * LocalState.
 */
using Dapper;
using JSON.GTA.API.Contract;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.DAL.Entity;
using JSON.GTA.TikTok.DAL.Mapper;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace JSON.GTA.TikTok.DAL.Impl
{
    public class TikTokProductDal : DapperDalBase, ITikTokProductDal
    {
        public TikTokProductDal(OnlineShop currentShop) : base(currentShop)
        {
            // Every instance runs the schema script on creation, as the category store does.
            ExcuteSql(TikTokSchema.Sql);

        }

        public bool DeleteProduct(params int[] localId)
        {
            if(!localId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentException(nameof(localId));
            }

            StringBuilder sb = new StringBuilder();

            // Both statements travel in one command and share the expanded @Id list, so a
            // product's skus go with it. For example, ids [3,7] remove those two products and
            // every sku whose ProLocalId is 3 or 7.
            sb.Append("delete from Product where Id in @Id; ");

            sb.Append("delete from ProductSkus where ProLocalId in @Id; ");

            return this.ExcuteSql(sb.ToString(),new {Id=localId });
        }

        public List<TikTokProductSimply> GetList(MemberMark[] marks)
        {
            // Reads only the Product table; unlike GetAll, no skus are loaded.
            string sql = $@" select * from Product; ";

            var product = base.Query<TikTokProductEntity>(sql, null);

            return ProductMapper.ToModel(product, marks);
        }

        public List<TikTokProductInfo> GetAll(MemberMark[] marks)
        {
            string productSql = $@" select * from Product; ";
            string skuSql = $@" select * from ProductSkus; ";

            // Loads every product and every sku in two queries and leaves the pairing to
            // ProductMapper.
            var product = base.Query<TikTokProductEntity>(productSql, null);
            var sku = base.Query<TikTokProductSkuEntity>(skuSql, null);
            return ProductMapper.ToModel(product, sku, marks);
        }

        /// <summary>
        /// 根据主键Id获取产品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TikTokProductInfo GetById(int id, MemberMark[] marks)
        {
            string productSql = $@" select * from Product Where Id = @Id ; ";

            string skuSql = $@" select * from ProductSkus where ProLocalId = @Id; ";

            var parameters = new { Id = id };

            // product is null when no row has this Id, which is Dapper's default for a missing
            // row; it goes to the mapper as it is.
            var product = base.QueryFirstOrDefault<TikTokProductEntity>(productSql, parameters);

            var sku = base.Query<TikTokProductSkuEntity>(skuSql, parameters);

            return ProductMapper.ToModel(product, sku, marks);
        }

        public bool Save(TikTokProductInfo tikTokProduct)
        {
            if (tikTokProduct == null)
            {
                throw new ArgumentException(nameof(tikTokProduct));
            }

            var product = ProductMapper.ToEntity(tikTokProduct);
            var sku = ProductMapper.ToSkuEntity(tikTokProduct);

            // Ends with select last_insert_rowid(), so ExecuteScalar reads back the rowid SQLite
            // gave the new row. LocalState is not among the inserted columns.
            string productSql = $@" insert into Product(Onlineid,Name,Description,CategoryId,CategoryName,BrandId,Images,WarrantyPeriod,WarrantyPolicy,PackageLength,PackageWidth,PackageHeight,PackageWeight,SizeChart,Certifications,IsCodOpen,DeliveryServices,OuterProductId,Video,PackageDimensionUnit,ExemptionOfIdentifierCode,HasIdentityCode,OnlineStatus,OnlineCreateTime,OnlineUpdateTime,GlobalSyncFailedReasons,SaleRgions,QcReasons,Attributes,Mark,BrandName,ErrorMessage,SourceList,MinPrice,MaxPrice,Stock,Skus,ProductIdentity,CreateTime,UpdateTime,WarehouseId) values(@Onlineid,@Name,@Description,@CategoryId,@CategoryName,@BrandId,@Images,@WarrantyPeriod,@WarrantyPolicy,@PackageLength,@PackageWidth,@PackageHeight,@PackageWeight,@SizeChart,@Certifications,@IsCodOpen,@DeliveryServices,@OuterProductId,@Video,@PackageDimensionUnit,@ExemptionOfIdentifierCode,@HasIdentityCode,@OnlineStatus,@OnlineCreateTime,@OnlineUpdateTime,@GlobalSyncFailedReasons,@SaleRgions,@QcReasons,@Attributes,@Mark,@BrandName,@ErrorMessage,@SourceList,@MinPrice,@MaxPrice,@Stock,@Skus,@ProductIdentity,@CreateTime,@UpdateTime,@WarehouseId);select last_insert_rowid() from Product; ";

            string skuSql = $@" insert into ProductSkus(ProLocalId,OnlineSkuId,SellerSku,StockInfos,IdentifierCode,IdentifierCodeType,SalesAttributes,Currency,OriginalPrice,PriceIncludeVat) values(@ProLocalId,@OnlineSkuId,@SellerSku,@StockInfos,@IdentifierCode,@IdentifierCodeType,@SalesAttributes,@Currency,@OriginalPrice,@PriceIncludeVat) ";

            // Only CreateTime is stamped here; UpdateTime comes from the mapped entity as it
            // stands.
            product.CreateTime = DateTime.Now;

            //事务的情况
            List<Tuple<string, object>> tupleList = new List<Tuple<string, object>>();

            tupleList.Add(new Tuple<string, object>(productSql, product));

            tupleList.Add(new Tuple<string, object>(skuSql, sku));


            return this.ExcuteSqlWithTran((con, tran) =>
            {
                // The id must be read before the sku insert, because each sku row needs it as
                // ProLocalId. For example, a new rowid of 42 gives every sku Prolocalid 42, and
                // tikTokProduct.Id becomes 42 for the caller.
                var id = con.ExecuteScalar<int>(productSql, product, tran);

                sku.ForEach((x) => { x.Prolocalid = id; });
                // Dapper runs this insert once per sku entity, inside the same transaction as the
                // product insert.
                con.Execute(skuSql, sku, tran);

                tikTokProduct.Id = id;
                return true;
            });
        }

        public bool SetMark(Dictionary<long, IList<MemberMark>> dict)
        {
            // A dictionary that fails the check returns false instead of throwing, unlike the
            // delete methods.
            if(!dict.IsEmptyAndGreaterThanZero())
            {
                return false;
            }
            string sql = "update Product set Mark = @Marks where Id = @ProLocalId";

            // Builds one parameter object per dictionary entry, so Dapper runs the update once per
            // product. Each mark list is joined into the single Mark string.
            var parameters = dict.Select((x) => new {ProLocalId=x.Key, Marks=ContractHelper.marksJion(x.Value?.ToArray()) });
            
            return this.ExcuteSql(sql, parameters);
        }

        public bool UpdateProduct(TikTokProductInfo tikTokProduct)
        {
            var product = ProductMapper.ToEntity(tikTokProduct);
            var sku = ProductMapper.ToSkuEntity(tikTokProduct);

            string deleteSkuSql = $@" delete from ProductSkus where ProLocalId = @Id; ";

            string insertSkuSql = $@" insert into ProductSkus(ProLocalId,OnlineSkuId,SellerSku,StockInfos,IdentifierCode,IdentifierCodeType,SalesAttributes,Currency,OriginalPrice,PriceIncludeVat) values(@ProLocalId,@OnlineSkuId,@SellerSku,@StockInfos,@IdentifierCode,@IdentifierCodeType,@SalesAttributes,@Currency,@OriginalPrice,@PriceIncludeVat) ";

            // Mark, CreateTime and OuterProductId are not in the set list, so an update keeps
            // their stored values; marks change only through SetMark.
            string productSql = $@" update Product set Onlineid = @OnlineId,LocalState=@LocalState,Name = @Name,Description = @Description,CategoryId = @CategoryId,CategoryName=@CategoryName,BrandId = @BrandId,Images = @Images,WarrantyPeriod = @WarrantyPeriod,WarrantyPolicy = @WarrantyPolicy,PackageLength = @PackageLength,PackageWidth = @PackageWidth,PackageHeight = @PackageHeight,PackageWeight = @PackageWeight,SizeChart = @SizeChart,Certifications = @Certifications,IsCodOpen = @IsCodOpen,DeliveryServices = @DeliveryServices,Video = @Video,PackageDimensionUnit = @PackageDimensionUnit,ExemptionOfIdentifierCode = @ExemptionOfIdentifierCode,HasIdentityCode= @HasIdentityCode,OnlineStatus = @OnlineStatus,OnlineCreateTime = @OnlineCreateTime,OnlineUpdateTime = @OnlineUpdateTime,GlobalSyncFailedReasons = @GlobalSyncFailedReasons,SaleRgions = @SaleRgions,QcReasons = @QcReasons,Attributes = @Attributes,BrandName = @BrandName, ErrorMessage = @ErrorMessage, SourceList = @SourceList ,MinPrice = @MinPrice,MaxPrice = @MaxPrice,Stock = @Stock,Skus = @Skus,ProductIdentity = @ProductIdentity,UpdateTime = @UpdateTime,WarehouseId=@WarehouseId where Id = @Id";

            tikTokProduct.LocalUpdateTime = DateTime.Now;

            // The order matters: the product row is updated, then its old skus are deleted by Id,
            // then the mapped skus are inserted. Reversing the last two would delete the new skus.
            // Each sku keeps the ProLocalId the mapper gave it, since nothing here stamps one.
            List<Tuple<string, object>> parameters = new List<Tuple<string, object>> { new Tuple<string, object>(productSql, product), new Tuple<string, object>(deleteSkuSql, new { Id = tikTokProduct.Id }), new Tuple<string, object>(insertSkuSql, sku) };

            return this.ExcuteSqlWithTran(parameters);
        }



        public bool SetDeleteProduct(params int[] localId)
        {
            if (!localId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentException(nameof(localId));
            }

            StringBuilder sb = new StringBuilder();

            // Keeps the rows in both tables and only sets LocalState to Delete on the products;
            // their skus are left untouched.
            sb.Append("update Product set LocalState=@LocalState where Id in @Id; ");
            return this.ExcuteSql(sb.ToString(),new {Id=localId,LocalState=TikTokLocalState.Delete });
        }

        public bool ExistSellerSku(string sku, int localId)
        {
            // Counts rows with this seller sku that belong to any other product, so a product's
            // own skus never count as a clash. For example, sku "A" stored only under product 5
            // gives false for localId 5 and true for localId 6.
            string sql = "select count(*) from ProductSkus where SellerSku=@SellerSku and ProLocalId<>@ProLocalId";

            var count = this.QueryFirstOrDefault<int>(sql, new { SellerSku = sku, ProLocalId = localId });
            return count > 0;
        }
    }
}
