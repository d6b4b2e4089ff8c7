/*
 * Keeps the shop's product categories in the ProductCategory table through Dapper. Each instance
 * runs the schema script when built. CheckIsExistCagetory tells whether anything is stored, and
 * SaveProductCategory replaces the whole table. The select methods read rows as
 * TikTokCategoryEntity and turn them into TikTokCategoryInfo through CategoryMapper. Every select
 * returns null when the query or the mapping yields null, and an array otherwise.
 */
using Dapper;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.DAL.Entity;
using JSON.GTA.TikTok.DAL.Mapper;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using System;
using System.Linq;

namespace JSON.GTA.TikTok.DAL.Impl
{
    public class TikTokCategroyDal : DapperDalBase,ITikTokCategroyDal
    {
        public TikTokCategroyDal(OnlineShop currentShop):base(currentShop)
        {
            // Runs the schema script each time an instance is created, before any method can query
            // the table.
            ExcuteSql(TikTokSchema.Sql);

        }

        public bool CheckIsExistCagetory()
        {
            // LIMIT 1 keeps the check to at most one row, so it costs the same however many
            // categories are stored.
            string sql = @"select Id from ProductCategory LIMIT 1";

            var data = this.Query<TikTokCategoryEntity>(sql, null);

            if(data!=null)
            {
                return data.Count() > 0;
            }
            else
            {
                return false;
            }

        }

        public void SaveProductCategory(TikTokCategoryInfo[] categoryList)
        {
            // A list that fails the check throws ArgumentNullException before anything is deleted,
            // so a rejected list never wipes the stored categories.
            if(!categoryList.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentNullException(nameof(categoryList));
            }

            string delCmd = @"delete from ProductCategory";

            string cmd = @"insert into ProductCategory(Id,ParentId,Displayname,IsLeaf)
                           values(@Id,@ParentId,@Displayname,@IsLeaf)";

            // Delete and insert share one transaction, so the table is replaced as a whole. Dapper
            // runs the insert once per mapped entity. The bool the helper returns is discarded.
            this.ExcuteSqlWithTran(( connection,  tran) =>{
                connection.Execute(delCmd, transaction: tran);

                connection.Execute(cmd, CategoryMapper.ToEntity(categoryList), transaction: tran);
                return true;
            });
        }

        public TikTokCategoryInfo[] SelectProductCategory()
        {
            string sql = "select * from ProductCategory";

            var cateEnumeable = this.Query<TikTokCategoryEntity>(sql, null);

            if(cateEnumeable == null)
            {
                return null;
            }


            var cateInfo =  CategoryMapper.ToModel(cateEnumeable);


            if(cateInfo == null)
            {
                return null;
            }

            return cateInfo.ToArray();
        }

        public TikTokCategoryInfo[] SelectProductCategoryId(params string[] categoryId)
        {
            if (!categoryId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentOutOfRangeException(nameof(categoryId));
            }

            // Dapper expands the array in "in @Id" into one parameter per element, so ["1","2"]
            // becomes (@Id1,@Id2).
            string sql = @"select * from ProductCategory where Id in @Id";

            var cateEnumeable = this.Query<TikTokCategoryEntity>(sql, new { Id=categoryId});

            if (cateEnumeable == null)
            {
                return null;
            }


            var cateInfo = CategoryMapper.ToModel(cateEnumeable);


            if (cateInfo == null)
            {
                return null;
            }

            return cateInfo.ToArray();
        }

        public TikTokCategoryInfo[] SelectProductCategoryNames(params string[] categoryId)
        {
            if (!categoryId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentOutOfRangeException(nameof(categoryId));
            }

            // Matches the given strings against Displayname, not Id. Several categories may share
            // a name, so more than one row can come back.
            string sql = @"select * from ProductCategory where Displayname in @Displayname";

            var cateEnumeable = this.Query<TikTokCategoryEntity>(sql, new { Displayname = categoryId });

            if (cateEnumeable == null)
            {
                return null;
            }


            var cateInfo = CategoryMapper.ToModel(cateEnumeable);


            if (cateInfo == null)
            {
                return null;
            }

            return cateInfo.ToArray();
        }

        public TikTokCategoryInfo[] SelectProductCategoryName(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(nameof(name));
            }

            // Exact match on one name; a null or empty name throws ArgumentException before the
            // query runs.
            string sql = @"select * from ProductCategory where Displayname = @Name";

            var cateEnumeable = this.Query<TikTokCategoryEntity>(sql, new { Name = name });

            if (cateEnumeable == null)
            {
                return null;
            }


            var cateInfo = CategoryMapper.ToModel(cateEnumeable);


            if (cateInfo == null)
            {
                return null;
            }

            return cateInfo.ToArray();
        }
    }
}
