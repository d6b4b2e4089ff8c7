/*
 * Reads and writes one shop's Arise products in SQLite, with each product split across three
 * tables: AriseProduct holds the product row, and AriseProductSku and AriseProductProperty hold
 * its child rows, linked by ProLocalId. Writes that touch several tables go through the base
 * class's transaction helper, so a failure rolls back every statement together. Reads load the
 * product rows and then the matching child rows, and rebuild models through the ToModel mappers.
 * Every call goes through the base class, which serializes database access with the shop's lock
 * and opens a fresh connection each time.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.DAL.Entity;
using JSON.GTA.Arise.DAL.Mapper;
using JSON.GTA.Arise.DAL.Sqlite;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;

namespace JSON.GTA.Arise.DAL
{
    public class ProductDAL : AriseDalBase, IProductDAL
    {
        public ProductDAL(OnlineShop currentShop) : base(currentShop) { }

        /// <summary>
        /// Inserts the product, then its SKUs and properties, in one transaction, and writes the
        /// new local id back onto the passed-in product. Any exception rolls back all three
        /// inserts, so no orphan child rows are left.
        /// </summary>
        public bool SaveProduct(AriseProduct product)
        {
            if (product == null)
            {
                throw new ArgumentException("product");
            }
            #region 定义SQL
            // The trailing select reads last_insert_rowid(), which SQLite tracks per connection,
            // so ExecuteScalar returns the rowid just assigned to this insert. For example, if the
            // new row gets rowid 57, the SKU and property rows are written with ProLocalId 57.
            string insert_product_sql = @" insert into AriseProduct(ProductId,CategoryId,CategoryName,ProductPrice,MinPrice,MaxPrice,ImageURLs,ErrorMessage,LocalState,Brand,Model,Marks,Source,ProductStatus,SkuTotalStock,SkuCodes,Details,LocaleType,SubjectList,MarketImageList,ChannelSellerId,Channel,DeliverySelf,VideoInfos,DiscountPrice,MinDiscountPrice,MaxDiscountPrice,CurrencyCode,ProductIdentity,GmtCreate,GmtModified,CreateDate,PointsSku,HsCode) values(@ProductId,@CategoryId,@CategoryName,@ProductPrice,@MinPrice,@MaxPrice,@ImageURLs,@ErrorMessage,@LocalState,@Brand,@Model,@Marks,@Source,@ProductStatus,@SkuTotalStock,@SkuCodes,@Details,@LocaleType,@SubjectList,@MarketImageList,@ChannelSellerId,@Channel,@DeliverySelf,@VideoInfos,@DiscountPrice,@MinDiscountPrice,@MaxDiscountPrice,@CurrencyCode,@ProductIdentity,@GmtCreate,@GmtModified,@CreateDate,@PointsSku,@HsCode) ;select last_insert_rowid() from AriseProduct;";
            string insert_product_sku_sql = @" insert into AriseProductSku(ProLocalId,SkuId,SkuPrice,SkuCode,ProductPropertys,SkuStock,SkuDiscountPrice,Status,EanCode,SkuImagesUrls,PackageLength,PackageWidth,PackageHeight,PackagWeight) values(@ProLocalId,@SkuId,@SkuPrice,@SkuCode,@ProductPropertys,@SkuStock,@SkuDiscountPrice,@Status,@EanCode,@SkuImagesUrls,@PackageLength,@PackageWidth,@PackageHeight,@PackagWeight)";
            string insert_product_property_sql = @" insert into AriseProductProperty(ProLocalId,AttrNameId,AttrName,AttrValueId,AttrValue) values(@ProLocalId,@AttrNameId,@AttrName,@AttrValueId,@AttrValue)";


            #endregion
            AriseProductEntity productInsertParam = product.ToEntity();

            return ExcuteSqlWithTran<bool>((connection, tran) =>
            {

                int localId = connection.ExecuteScalar<int>(insert_product_sql, productInsertParam, tran);

                List<AriseProductSkuEntity> productSkuEntities = product.ProductSkuInfos.ToEntity(localId);
                // When IsEmptyAndGreaterThanZero is false, the properties are replaced with an
                // empty collection, so the ToEntity call below always gets a non-null source.
                if (!product.ProductPropertys.IsEmptyAndGreaterThanZero())
                {
                    product.ProductPropertys =
                        new ReadOnlyCollection<AriseProductProperty>(new List<AriseProductProperty>());
                }
                List<AriseProductPropertyEntity> productPropertyEntities = product.ProductPropertys.ToEntity(localId);
                if (product.ProductSkuInfos != null)
                {
                    // Dapper runs the insert once for each entity in the list, all inside the same
                    // transaction.
                    connection.Execute(insert_product_sku_sql, productSkuEntities, tran);
                }

                // This repeats the earlier check, so the property insert runs only when there is
                // at least something to write.
                if (product.ProductPropertys.IsEmptyAndGreaterThanZero())
                {
                    connection.Execute(insert_product_property_sql, productPropertyEntities, tran);
                }
                // The id is set only inside the transaction body, after every insert has
                // succeeded.
                product.ProLocalId = localId;
                return true;
            });
        }

        /// <summary>
        /// Loads all three tables in full and joins them in memory by ProLocalId, so each product
        /// scans the whole SKU and property lists. With P products this costs P times the child row
        /// count. The marks argument is null, so the mapper gets no member marks for any product.
        /// </summary>
        public AriseProduct[] GetAllProducts()
        {
            List<AriseProduct> resultList = new List<AriseProduct>();


            IEnumerable<AriseProductEntity> products =
                base.Query<AriseProductEntity>(@"select * from AriseProduct");
            IEnumerable<AriseProductSkuEntity> productSkus =
                base.Query<AriseProductSkuEntity>(@"select * from AriseProductSku");
            IEnumerable<AriseProductPropertyEntity> productPropertys =
                base.Query<AriseProductPropertyEntity>(@"select * from AriseProductProperty");
            foreach (AriseProductEntity product in products)
            {
                AriseProductSkuInfo[] skus =
                    productSkus.Where(x => x.ProLocalId == product.ProLocalId).ToModel().ToArray();
                AriseProductProperty[] property =
                    productPropertys.Where(x => x.ProLocalId == product.ProLocalId).ToModel().ToArray();

                resultList.Add(product.ToModel(property, skus, null));
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Selects only summary columns, leaving out large fields such as Details, and passes the
        /// caller's marks to the simplified mapper.
        /// </summary>
        public AriseProductSimply[] GetAllProductSimplys(MemberMark[] marks)
        {
            var result = base.Query<AriseProductSimplyEntity>(@" select Brand,CreateDate,ErrorMessage,GmtCreate,GmtModified,ProLocalId,ProductId,CategoryId,CategoryName,Model,ProductStatus,SkuTotalStock,ProductIdentity,Marks,SkuCodes,UpdateTime,LocalState,ImageURLs,SubjectList,LocaleType,MinPrice,MaxPrice,MinDiscountPrice,MaxDiscountPrice,MarketImageList,VideoInfos from AriseProduct ");
            return result.ToModel(marks).ToArray();
        }

        /// <summary>
        /// Returns null when no row has this local id. The SKU and property queries use the same
        /// args object, so they filter by the same ProLocalId as the product query.
        /// </summary>
        public AriseProduct GetOneProduct(int localId, MemberMark[] marks)
        {
            // Zero and negative ids are rejected with ArgumentNullException, even though the value
            // is not null.
            if (localId <= 0)
            {
                throw new ArgumentNullException("localId");
            }
            var args = new { ProLocalId = localId };
            AriseProductEntity product = base.Query<AriseProductEntity>(@"select * from AriseProduct where ProLocalId = @ProLocalId", args).FirstOrDefault();

            if (product == null)
            {
                return null;
            }
            IEnumerable<AriseProductSkuEntity> productSkus =
                base.Query<AriseProductSkuEntity>(@"select * from AriseProductSku  where ProLocalId = @ProLocalId",
                    args);
            IEnumerable<AriseProductPropertyEntity> productPropertys =
                base.Query<AriseProductPropertyEntity>(
                    @"select * from AriseProductProperty  where ProLocalId = @ProLocalId", args);

            AriseProductSkuInfo[] skus =
                productSkus.Where(x => x.ProLocalId == product.ProLocalId).ToModel().ToArray();
            AriseProductProperty[] property =
                productPropertys.Where(x => x.ProLocalId == product.ProLocalId).ToModel().ToArray();

            return product.ToModel(property, skus, marks);
        }

        /// <summary>
        /// Rewrites a product in one transaction. It deletes the old properties and SKUs, updates
        /// the product row, then reinserts the current SKUs and properties, so the child rows end
        /// up matching the passed-in collections exactly. If any step fails, the deletes are rolled
        /// back as well.
        /// </summary>
        public bool UpdateProduct(AriseProduct product)
        {
            if (product == null)
            {
                throw new ArgumentNullException("product");
            }

            #region 定义Sql
            string delSkuSql = @"delete from AriseProductSku where ProLocalId = @ProLocalId ";

            string delPropertySql = @"delete from AriseProductProperty where ProLocalId = @ProLocalId ";


            // The SET list has no CreateDate, so the stored creation date is kept. ProLocalId
            // appears both in SET and in WHERE, which leaves the key unchanged.
            string uptSkuSql =
                @" update AriseProduct set ProLocalId = @ProLocalId,ProductId = @ProductId,CategoryId = @CategoryId,HsCode=@HsCode,CategoryName=@CategoryName,ImageURLs = @ImageURLs,ErrorMessage = @ErrorMessage,LocalState = @LocalState,Brand = @Brand,Model = @Model,Marks = @Marks,Source = @Source,ProductStatus = @ProductStatus,SkuTotalStock = @SkuTotalStock,SkuCodes = @SkuCodes,Details = @Details,LocaleType = @LocaleType,SubjectList = @SubjectList,MarketImageList = @MarketImageList,ChannelSellerId = @ChannelSellerId,Channel = @Channel,DeliverySelf = @DeliverySelf,VideoInfos = @VideoInfos,CurrencyCode = @CurrencyCode,ProductIdentity = @ProductIdentity,GmtCreate = @GmtCreate,GmtModified = @GmtModified,ProductPrice=@ProductPrice,MinPrice=@MinPrice,MaxPrice=@MaxPrice,DiscountPrice=@DiscountPrice,MinDiscountPrice=@MinDiscountPrice,MaxDiscountPrice=@MaxDiscountPrice,PointsSku=@PointsSku where ProLocalId = @ProLocalId";


            string uptSkuInfoSql =
                @" insert into AriseProductSku(ProLocalId,SkuId,SkuPrice,SkuCode,ProductPropertys,SkuStock,SkuDiscountPrice,Status,EanCode,SkuImagesUrls,PackageLength,PackageWidth,PackageHeight,PackagWeight) values(@ProLocalId,@SkuId,@SkuPrice,@SkuCode,@ProductPropertys,@SkuStock,@SkuDiscountPrice,@Status,@EanCode,@SkuImagesUrls,@PackageLength,@PackageWidth,@PackageHeight,@PackagWeight)";

            string uptSkuPropertySql =
                @" insert into AriseProductProperty(ProLocalId,AttrNameId,AttrName,AttrValueId,AttrValue) values(@ProLocalId,@AttrNameId,@AttrName,@AttrValueId,@AttrValue)";

            var list = new List<Tuple<string, object>>();

            // The order matters: the deletes must run before the inserts, or the reinserted rows
            // would be removed too. Both use product.ProLocalId, so the caller must have set it,
            // for example from SaveProduct.
            list.Add(new Tuple<string, object>(delPropertySql, new { ProLocalId = product.ProLocalId }));
            list.Add(new Tuple<string, object>(delSkuSql, new { ProLocalId = product.ProLocalId }));
            list.Add(new Tuple<string, object>(uptSkuSql, product.ToEntity()));
            // Each list of entities becomes one batch, and the base helper runs one Execute per
            // entity.
            list.Add(new Tuple<string, object>(uptSkuInfoSql, product.ProductSkuInfos.ToEntity(product.ProLocalId)));
            list.Add(new Tuple<string, object>(uptSkuPropertySql, product.ProductPropertys.ToEntity(product.ProLocalId)));


            #endregion

            return ExcuteSqlWithTran(list);
        }
        public bool DeleteProduct(params int[] localId)
        {
            // Rejects the call with ArgumentException when IsEmptyAndGreaterThanZero is false for
            // the ids, so no SQL runs.
            if (!localId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentException("localId");
            }

            StringBuilder sbf = new StringBuilder();

            sbf.Append("delete from AriseProduct where ProLocalId in @ProLocalId; ");
            sbf.Append("delete from AriseProductSku where ProLocalId in @ProLocalId; ");
            sbf.Append("delete from AriseProductProperty where ProLocalId in @ProLocalId; ");

            return ExcuteSql(sbf.ToString(), new { ProLocalId = localId });
        }

        /// <summary>
        /// Soft delete: the rows stay in place and only LocalState is set to
        /// ProductLocalStatus.Delete, so the SKU and property rows are left untouched.
        /// </summary>
        public bool SetDeleteProduct(params int[] localId)
        {
            if (!localId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentException("localId");
            }
            StringBuilder sbf = new StringBuilder();
            sbf.Append("update AriseProduct set LocalState=@LocalState where ProLocalId in @ProLocalId; ");

            return ExcuteSql(sbf.ToString(), new { ProLocalId = localId, LocalState = ProductLocalStatus.Delete });
        }


        /// <summary>
        /// Writes each entry's marks, joined into one string by marksJion, into the product row
        /// whose ProLocalId equals the key. A null list stores NULL. Dapper runs the update once
        /// per entry, and the result is true when at least one row changed in total.
        /// </summary>
        public bool SetMark(Dictionary<long, IList<MemberMark>> dict)
        {
            // When IsEmptyAndGreaterThanZero is false for the dictionary, it returns false without
            // touching the database instead of throwing.
            if (!dict.IsEmptyAndGreaterThanZero())
            {
                return false;
            }

            string sql = @"update AriseProduct set Marks = @Marks where ProLocalId = @ProLocalId";

            IEnumerable<object> prarms = dict.Select(x => new { ProLocalId = x.Key, Marks = x.Value == null ? null : x.Value.ToArray().marksJion() });

            return ExcuteSql(sql, prarms);
        }


        #region 根据主键获取商品和SKU
        /// <summary>
        /// 根据主键获取商品和SKU
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public AriseProduct GetProductByOnlineIDForDAL(long productId, MemberMark[] marks)
        {
            // The lookup is by the online ProductId rather than the local key. If several rows
            // share that ProductId, FirstOrDefault takes the first row the query returns. Child
            // rows are then loaded by that row's ProLocalId.
            if (productId <= 0)
            {
                throw new ArgumentNullException("productId");
            }

            var args = new { ProductId = productId };
            AriseProductEntity product = base.Query<AriseProductEntity>(@"select * from AriseProduct where ProductId = @ProductId", args).FirstOrDefault();

            if (product == null)
            {
                return null;
            }

            var localArgs = new { ProLocalId = product.ProLocalId };
            IEnumerable<AriseProductSkuEntity> productSkus =
               base.Query<AriseProductSkuEntity>(@"select * from AriseProductSku  where ProLocalId = @ProLocalId",
                   localArgs);
            IEnumerable<AriseProductPropertyEntity> productPropertys =
                base.Query<AriseProductPropertyEntity>(
                   @"select * from AriseProductProperty  where ProLocalId = @ProLocalId", localArgs);

            AriseProductSkuInfo[] skus =
                productSkus.Where(x => x.ProLocalId == product.ProLocalId).ToModel().ToArray();
            AriseProductProperty[] property =
                productPropertys.Where(x => x.ProLocalId == product.ProLocalId).ToModel().ToArray();

            return product.ToModel(property, skus, marks);
        }
        #endregion 根据主键获取商品和SKU
        /// <summary>
        /// 根据ids获取描述
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public string[] GetOneProduct(int[] localIds)
        {
            // Returns the Details column for each matching row. Without an ORDER BY, and with ids
            // that match no row giving no entry, the result positions need not line up with
            // localIds.
            return base.Query<string>(@"select Details from AriseProduct where ProLocalId in @ProLocalId;", new { ProLocalId = localIds }).ToArray();
        }
        #region 获取视频链接
        /// <summary>
        /// 获取视频链接
        /// </summary>
        /// <returns></returns>
        public List<VideoInfo> GetVideoList()
        {
            // Goes through the VideoInfos JSON of every product row and flattens the entries into
            // one list.
            var videoList = new List<VideoInfo>();
            var videoStrList = base.Query<string>(@"select VideoInfos from AriseProduct;", null);
            foreach (var item in videoStrList)
            {
                var videoarr = item.ToJsonData<AriseProductVideoInfo[]>();
                if (videoarr.IsEmptyAndGreaterThanZero())
                {
                    foreach (var videoInfo in videoarr)
                    {
                        // An entry is kept when it has a non-blank URL or a positive MediaId. For
                        // example, a URL with MediaId 0 is kept, and its VideoUploadId becomes
                        // "0".
                        if (!string.IsNullOrWhiteSpace(videoInfo.VideoUrl) || videoInfo.MediaId > 0)
                        {
                            videoList.Add(new VideoInfo()
                            {
                                VideoUploadId = videoInfo.MediaId.ToString(),
                                VideoUrl = videoInfo.VideoUrl,
                                ThumbnailUrl = videoInfo.PosterUrl
                            });
                        }
                    }

                }
            }
            return videoList;
        }
        #endregion 获取视频链接

        /// <summary>
        /// Stores the marketing image array as JSON on one product. ExcuteSql's result is
        /// discarded, so an id that matches no row goes unnoticed.
        /// </summary>
        public void UpdateBatchMarktering(int proLocalId, AriseMarketImageInfo[] ariseMarketImageInfos)
        {
            string uptSql =
               @" update AriseProduct set MarketImageList = @MarketImageList where ProLocalId = @ProLocalId";
            ExcuteSql(uptSql.ToString(), new { ProLocalId = proLocalId, MarketImageList = ariseMarketImageInfos.ToJsonData() });
        }
    }
}
