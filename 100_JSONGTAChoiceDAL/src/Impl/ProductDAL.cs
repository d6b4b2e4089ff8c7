/*
 * Stores shop products in four tables: Product, plus ProductSku, ProductProperty and
 * ProductCustomProperty, whose rows point back to Product.LocalId through ProLocalId or
 * ProductLocalId. Reads load a product row and its child rows and pass them to
 * ChoiceProductEntityMapper.ToModel, and writes go the other way through ToEntity. SaveProduct
 * inserts the product first because its new local id keys every child row. UpdateProduct rewrites
 * the children by deleting and reinserting them. Deletion is either physical across all four
 * tables or logical through LocalState.
 */
using Dapper;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.DAL.Mapper;
using JSON.GTA.Choice.Entity;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace JSON.GTA.Choice.DAL.Impl
{
    public class ProductDAL : DapperDalBase, IProductDAL
    {
        public ProductDAL(OnlineShop currentShop)
            : base(currentShop)
        {
            // Every new instance runs ChoiceSchema.ProductSql on the shop's connection before any
            // other call, so that script must tolerate running again on an existing database.
            ExcuteSql(ChoiceSchema.ProductSql);
        }

        /// <summary>
        /// 按本地Id删除商品（物理）
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public bool DeleteProduct(params int[] localId)
        {
            // An id array that fails the check throws before any delete runs.
            if (!localId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentException("localId");
            }
            StringBuilder builder = new StringBuilder();
            // The four statements run as one script with the same array bound to @ProLocalId.
            // Dapper expands an array bound after "in" into one parameter per element, so {4, 9}
            // matches local ids 4 and 9 in every table.
            builder.Append("delete from Product where LocalId in @ProLocalId; ");
            // Child rows are removed by the parent's local id, so a product's SKUs, properties and
            // custom properties go with it.
            builder.Append("delete from ProductSku where ProLocalId in @ProLocalId; ");
            builder.Append("delete from ProductProperty where ProductLocalId in @ProLocalId; ");
            builder.Append("delete from ProductCustomProperty where ProductLocalId in @ProLocalId; ");
            return ExcuteSql(builder.ToString(), new { ProLocalId = localId });
        }

        /// <summary>
        /// 取出所有商品
        /// </summary>
        /// <returns></returns>
        public ChoiceProductInfo[] GetAllProducts()
        {
            List<ChoiceProductInfo> result = new List<ChoiceProductInfo>();

            // Each table is read whole once, and child rows are then matched to products in memory
            // by local id instead of being queried per product.
            IEnumerable<ChoiceProductEntity> products = Query<ChoiceProductEntity>("select * from Product");
            IEnumerable<ChoiceProductSkuEntity> skus = Query<ChoiceProductSkuEntity>("select * from ProductSku");
            IEnumerable<ChoiceProductPropertyEntity> properties = Query<ChoiceProductPropertyEntity>("select * from ProductProperty");
            IEnumerable<ChoiceProductCustomPropertyEntity> customProperties = Query<ChoiceProductCustomPropertyEntity>("select * from ProductCustomProperty");
            foreach (var product in products)
            {
                // The three child lists are filtered from the full sets; a product with no
                // children gets empty sequences, not null.
                IEnumerable<ChoiceProductSkuEntity> skuList = skus.Where(x => x.ProLocalId == product.LocalId);
                var properList = properties.Where(x => x.ProductLocalId == product.LocalId);
                var customPropertyList = customProperties.Where(x => x.ProductLocalId == product.LocalId);
                // Marks are passed as null here, while GetOneProduct passes the caller's marks
                // through.
                result.Add(ChoiceProductEntityMapper.ToModel(product, base.CurrentShop.ShopId, properList, skuList, customPropertyList, null));
            }
            return result.ToArray();
        }

        /// <summary>
        /// 获取所有商品简要信息
        /// </summary>
        /// <param name="marks"></param>
        /// <returns></returns>
        public ChoiceProductSimply[] GetAllProductSimplys(MemberMark[] marks)
        {
            // Only Product rows are read; the mapper builds the short form from them and the given
            // marks, with no child tables involved.
            return ChoiceProductEntityMapper.ToModel(Query<ChoiceProductEntity>(" select * from Product "), marks);

        }


        /// <summary>
        /// 通过localIds获取商品详情
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public string[] GetProductDetails(int[] localIds)
        {
            // Returns the DetailSourceList column of each matching row. The result follows
            // database row order, not the order of localIds, and an unknown id gives no entry.
            return Query<string>("select DetailSourceList from Product where LocalId in @ProLocalId;", new
            {
                ProLocalId = localIds
            }).ToArray();
        }

        /// <summary>
        /// 取出一个商品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ChoiceProductInfo GetOneProduct(int localId, MemberMark[] marks)
        {
            // A zero or negative id is rejected with an exception before any query runs.
            if (localId <= 0)
            {
                throw new ArgumentNullException("localId");
            }
            // The same parameter object binds @ProLocalId for all four queries.
            var p = new { ProLocalId = localId };
            ChoiceProductEntity product = Query<ChoiceProductEntity>("select * from Product where LocalId = @ProLocalId", p).FirstOrDefault();
            // A missing product returns null at once, so the child tables are read only for an
            // existing row.
            if (product == null)
            {
                return null;
            }
            IEnumerable<ChoiceProductSkuEntity> skus = Query<ChoiceProductSkuEntity>("select * from ProductSku  where ProLocalId = @ProLocalId", p);
            IEnumerable<ChoiceProductPropertyEntity> properties = Query<ChoiceProductPropertyEntity>("select * from ProductProperty  where ProductLocalId = @ProLocalId", p);
            IEnumerable<ChoiceProductCustomPropertyEntity> cunstomProperties = Query<ChoiceProductCustomPropertyEntity>("select * from ProductCustomProperty where ProductLocalId = @ProLocalId", p);
            return ChoiceProductEntityMapper.ToModel(product, base.CurrentShop.ShopId, properties, skus, cunstomProperties, marks);
        }

        /// <summary>
        /// 保存一个商品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool SaveProduct(ChoiceProductInfo product)
        {
            if (product == null)
            {
                throw new ArgumentException("product");
            }
            // Both timestamps get the same instant and are set before ToEntity below, so the
            // mapped insert parameters carry them.
            product.CreateDate = product.UpdateTime = DateTime.Now;
            // The trailing select reads SQLite's last_insert_rowid(). It yields one row per
            // Product row, all with the same value, and ExecuteScalar takes the first, which is
            // the new product's LocalId.
            string insert_product_sql = " insert into Product(ProductId,LocalState,OnlineState,CategoryId,ProductIdentity,ProductPrice,MaxPrice,MinPrice,ImageURLs,ProductUnit,LotNum,PackageLength,PackageWidth,PackageHeight,GrossWeight,PackageType,GmtCreate,GmtModified,CreateDate,UpdateDate,SkuCodes,ErrorMessage,SourceList,SizeChartId,IpmSkuStock,BrandName,ModelName,DetailSourceList,Locale,SubjectList,MarketImages,Mark,VideoInfos,Currency,QualificationStruct,MsrEuId,MsrEuName,CarCascadeDatas,ProductType,SpecialProductTypeList,AuditFailure,AuditStatus) values(@ProductId,@LocalState,@OnlineState,@CategoryId,@ProductIdentity,@ProductPrice,@MaxPrice,@MinPrice,@ImageURLs,@ProductUnit,@LotNum,@PackageLength,@PackageWidth,@PackageHeight,@GrossWeight,@PackageType,@GmtCreate,@GmtModified,@CreateDate,@UpdateDate,@SkuCodes,@ErrorMessage,@SourceList,@SizeChartId,@IpmSkuStock,@BrandName,@ModelName,@DetailSourceList,@Locale,@SubjectList,@MarketImages,@Mark,@VideoInfos,@Currency,@QualificationStruct,@MsrEuId,@MsrEuName,@CarCascadeDatas,@ProductType,@SpecialProductTypeList,@AuditFailure,@AuditStatus) ;select last_insert_rowid() from Product;";
            string insert_product_sku_sql = " insert into ProductSku(ProLocalId,SkuId,Status,SupplyPrice,SkuCode,SkuProperties,SkuWarehouseStocks,PackagWeight,PackageLength,PackageWidth,PackageHeight) values(@ProLocalId,@SkuId,@Status,@SupplyPrice,@SkuCode,@SkuProperties,@SkuWarehouseStocks,@PackagWeight,@PackageLength,@PackageWidth,@PackageHeight);";
            string insert_product_property_sql = " insert into ProductProperty(ProductLocalId,AttrNameId,AttrName,AttrValueId,AttrValue,AttrValueUnit,AttrValueStart,AttrValueEnd) values(@ProductLocalId,@AttrNameId,@AttrName,@AttrValueId,@AttrValue,@AttrValueUnit,@AttrValueStart,@AttrValueEnd);";
            string insert_product_custom_property_sql = " insert into ProductCustomProperty(ProductLocalId,AttrName,AttrValue) values(@ProductLocalId,@AttrName,@AttrValue);";
            var productInsertParam = ChoiceProductEntityMapper.ToEntity(product);
            return ExcuteSqlWithTran((connection, tran) =>
            {
                // This insert must run first because its returned id keys every child row built
                // below.
                int productId = connection.ExecuteScalar<int>(insert_product_sql, productInsertParam, tran);
                var productSkuInsertParams = ChoiceProductEntityMapper.ToEntity(product.SkuPriceList, productId);
                var propertyInsertParams = ChoiceProductEntityMapper.ToEntity(product.PropertyList, productId);
                var customPropertyInserttParams = ChoiceProductEntityMapper.ToEntity(product.CustomPropertyList, productId);
                // When the mapper returns a sequence, Dapper runs the statement once per element,
                // so each SKU, property and custom property gets its own row inside the same
                // transaction.
                connection.Execute(insert_product_sku_sql, productSkuInsertParams, tran);
                connection.Execute(insert_product_property_sql, propertyInsertParams, tran);
                connection.Execute(insert_product_custom_property_sql, customPropertyInserttParams, tran);
                // The new local id is written back to the passed object, so the caller can read it
                // after a successful save.
                product.ProLocalId = productId;
                return true;
            });
        }

        /// <summary>
        /// 通过LocalId删除产品（逻辑）
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public bool SetDeleteProduct(params int[] localId)
        {
            if (!localId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentException("localId");
            }
            StringBuilder builder = new StringBuilder();
            // Logical delete: only LocalState changes, to ChoiceLocalState.Delete, and the SKU,
            // property and custom property rows stay in place.
            builder.Append("update Product set LocalState=@LocalState where LocalId in @ProLocalId; ");
            return ExcuteSql(builder.ToString(), new { ProLocalId = localId, LocalState = ChoiceLocalState.Delete });
        }

        /// <summary>
        ///  设置多个商品本地Marks
        /// </summary>
        /// <param name="dict"></param>
        /// <returns></returns>
        public bool SetMark(Dictionary<long, IList<MemberMark>> dict)
        {
            // A dictionary that fails the check returns false here, while the delete methods throw
            // instead.
            if (dict.IsEmptyAndGreaterThanZero() == false)
            {
                return false;
            }
            string sql_update_productType = "update Product set Mark = @Marks where LocalId = @ProLocalId";

            // Builds one parameter object per entry. The key is matched against LocalId, and a
            // null list becomes a null array before marksJion builds the stored Mark value.
            // ExcuteSql then gets the whole sequence for the single update statement.
            var param = dict.Select(x =>
            {
                var marks = x.Value == null ? null : x.Value.ToArray();
                return new { ProLocalId = x.Key, Marks = marks.marksJion() };
            });
            return ExcuteSql(sql_update_productType, param);
        }

        /// <summary>
        /// Replaces a product's stored state. Every child row keyed by product.ProLocalId is
        /// removed, the Product row is rewritten, and the children are reinserted from the object's
        /// current lists.
        /// </summary>
        public bool UpdateProduct(ChoiceProductInfo product)
        {
            if (product == null)
            {
                throw new ArgumentNullException("product");
            }
            // UpdateTime is set before mapping so that the new value reaches @UpdateDate.
            product.UpdateTime = DateTime.Now;
            string sql_delete_skus = "delete from ProductSku where ProLocalId = @ProLocalId ";
            string sql_delete_properties = "delete from ProductProperty where ProductLocalId = @ProLocalId ";
            string sql_delete_customProperties = "delete from ProductCustomProperty where ProductLocalId = @ProLocalId ";
            // CreateDate is left out of the update, so the stored creation date is kept.
            string update_product = " update Product set ProductId = @ProductId,LocalState=@LocalState,OnlineState=@OnlineState,CategoryId=@CategoryId,ProductIdentity=@ProductIdentity,ProductPrice=@ProductPrice,MaxPrice=@MaxPrice,MinPrice=@MinPrice,ImageURLs=@ImageURLs,ProductUnit=@ProductUnit,LotNum=@LotNum,PackageLength=@PackageLength,PackageWidth=@PackageWidth,PackageHeight=@PackageHeight,GrossWeight=@GrossWeight,PackageType=@PackageType,GmtCreate=@GmtCreate,GmtModified=@GmtModified,UpdateDate=@UpdateDate,SkuCodes=@SkuCodes,ErrorMessage=@ErrorMessage,SourceList=@SourceList,SizeChartId=@SizeChartId,IpmSkuStock=@IpmSkuStock,BrandName=@BrandName,ModelName=@ModelName,DetailSourceList=@DetailSourceList,Locale=@Locale,SubjectList=@SubjectList,MarketImages=@MarketImages,Mark=@Mark,VideoInfos=@VideoInfos,Currency=@Currency,QualificationStruct=@QualificationStruct,MsrEuId=@MsrEuId,MsrEuName=@MsrEuName,CarCascadeDatas=@CarCascadeDatas,ProductType=@ProductType,SpecialProductTypeList=@SpecialProductTypeList,AuditFailure=@AuditFailure,AuditStatus=@AuditStatus where LocalId = @LocalId";
            string insert_sku = " insert into ProductSku(ProLocalId,SkuId,Status,SupplyPrice,SkuCode,SkuProperties,SkuWarehouseStocks,PackagWeight,PackageLength,PackageWidth,PackageHeight) values(@ProLocalId,@SkuId,@Status,@SupplyPrice,@SkuCode,@SkuProperties,@SkuWarehouseStocks,@PackagWeight,@PackageLength,@PackageWidth,@PackageHeight);";
            string insert_property = " insert into ProductProperty(ProductLocalId,AttrNameId,AttrName,AttrValueId,AttrValue,AttrValueUnit,AttrValueStart,AttrValueEnd) values(@ProductLocalId,@AttrNameId,@AttrName,@AttrValueId,@AttrValue,@AttrValueUnit,@AttrValueStart,@AttrValueEnd);";
            string insert_customProperties = " insert into ProductCustomProperty(ProductLocalId,AttrName,AttrValue) values(@ProductLocalId,@AttrName,@AttrValue);";
            List<Tuple<string, object>> tasks = new List<Tuple<string, object>>();
            // The deletes are listed before the inserts; in the reverse order the freshly inserted
            // children would be deleted again. All seven statements go to ExcuteSqlWithTran as one
            // ordered list.
            tasks.Add(new Tuple<string, object>(sql_delete_properties, new { ProLocalId = product.ProLocalId }));
            tasks.Add(new Tuple<string, object>(sql_delete_skus, new { ProLocalId = product.ProLocalId }));
            tasks.Add(new Tuple<string, object>(sql_delete_customProperties, new { ProLocalId = product.ProLocalId }));
            tasks.Add(new Tuple<string, object>(update_product, ChoiceProductEntityMapper.ToEntity(product)));
            tasks.Add(new Tuple<string, object>(insert_sku, ChoiceProductEntityMapper.ToEntity(product.SkuPriceList, product.ProLocalId)));
            tasks.Add(new Tuple<string, object>(insert_property, ChoiceProductEntityMapper.ToEntity(product.PropertyList, product.ProLocalId)));
            tasks.Add(new Tuple<string, object>(insert_customProperties, ChoiceProductEntityMapper.ToEntity(product.CustomPropertyList, product.ProLocalId)));
            return ExcuteSqlWithTran(tasks);
        }

        /// <summary>
        /// 只更新汽摩类目属性值
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="carCascadeDatas"></param>
        /// <returns></returns>
        public bool UpdateCarCascadeDatas(long productId, CarCascadeData[] carCascadeDatas)
        {
            // The productId argument is matched against LocalId, not against the ProductId column.
            string sql_update_carCascadeDatas = "update Product set CarCascadeDatas = @CarCascadeDatas where LocalId = @ProLocalId";

            // The array is stored as JSON text through ToJsonData.
            var param = new { ProLocalId = productId, CarCascadeDatas = carCascadeDatas.ToJsonData() };
            return ExcuteSql(sql_update_carCascadeDatas, param);
        }

        /// <summary>
        /// 通过本地Id查询自定义属性
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public List<string> GetCustomPropertyNameListByLocalIds(int[] localIds)
        {
            // Null or empty input throws rather than producing an "in ()" clause.
            if (localIds == null || localIds.Length == 0)
            {
                throw new ArgumentNullException("localIds");
            }

            // The ids are joined into the SQL text; as ints they format as plain numbers, so {3,
            // 7} gives "in (3,7)". distinct keeps each attribute name once across all the
            // products.
            string sql = string.Format("select distinct AttrName from ProductCustomProperty where ProductLocalId in ({0})", string.Join(",", localIds));
            return Query<string>(sql).ToList();
        }

        /// <summary>
        /// 保存商品诊断结果
        /// </summary>
        /// <param name="product"></param>
        public void SaveProductDiagnosis(ChoiceProductSimply product)
        {
            // A null diagnosis is stored as an empty string. Otherwise the value is stored as
            // JSON, the form the product list reads back.
            var diagnosisJson = product.Diagnosis == null ? "" : SerializeHelper.Serialize(product.Diagnosis, SerializeType.Json);
            // Only the Diagnosis column changes, matched by product.ProLocalId, and the result of
            // ExcuteSql is not returned.
            var sql = "update product set Diagnosis = @Diagnosis where LocalId= @LocalId;";
            ExcuteSql(sql, new { Diagnosis = diagnosisJson, LocalId = product.ProLocalId });
        }
    }
}
