/*
 * Stores and queries the category list in the AriseProductCategory table through the base class's
 * Query and ExcuteSqlWithTran helpers, using Dapper. Query results are converted from entity rows
 * to AriseProductCategory models by AriseProductCategoryEntityMapper. Saving replaces the whole
 * table. Lookups by id or name share one SQL builder, and GetCategroyPaths issues repeated
 * single-id lookups to build a root-to-leaf chain.
 */
using JSON.GTA.Arise.DAL.Entity;
using JSON.GTA.Arise.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace JSON.GTA.Arise.DAL
{
    using JSON.GTA.Arise.DAL.Mapper;
    using JSON.GTA.Arise.DAL.Sqlite;
    using JSON.GTA.Entity;
    using Dapper;
    public class ProductCategoryDAL : AriseDalBase, IProductCategoryDAL
    {
        public ProductCategoryDAL(OnlineShop currentShop) : base(currentShop) 
        {

        }
        /// <summary>
        /// A full replace: every existing row is deleted, then each array element is inserted, all
        /// inside one transaction, so a failed insert leaves the old rows in place. Dapper runs the
        /// insert once per element.
        /// </summary>
        public void SaveProductCategory(AriseProductCategory[] categoryList)
        {
            if (!categoryList.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentNullException("categoryList");
            }
            string delCmd = "delete from AriseProductCategory";
            string cmd = @"insert into AriseProductCategory(CategoryId,ParentId,CategoryName,CategoryCnName,Leaf,CategoryLevel)
                           values(@CategoryId,@ParentId,@CategoryName,@CategoryCnName,@Leaf,@CategoryLevel)";
            ExcuteSqlWithTran<bool>((connection, tran) =>
            {
                connection.Execute(delCmd, null, tran);
                connection.Execute(cmd, categoryList, tran);
                return true;
            });
        }
        public AriseProductCategory[] SelectProductCategory()
        {
            string queryStr = BuildSqlString();
            return AriseProductCategoryEntityMapper.ToModel(Query<AriseProductCategoryEntity>(queryStr, null)).ToArray();
        }

        private string BuildSqlString(string name="",params long[] categoryId)
        {
            StringBuilder builder = new StringBuilder() ;
            builder.Append(" select * from AriseProductCategory where 1=1 ");
            if (!string.IsNullOrEmpty(name))
            {
                builder.Append(" and CategoryName like '%' || @CategoryName || '%'");
            }
            if (categoryId.IsEmptyAndGreaterThanZero())
            {
                builder.Append(" and CategoryId in @CategoryId ");
            }
            return builder.ToString();
        }
        public AriseProductCategory[] SelectProductCategoryName(params long[] categoryId)
        {
            if (!categoryId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentOutOfRangeException("categoryId");
            }
            var cmd = BuildSqlString("", categoryId);
            return  AriseProductCategoryEntityMapper.ToModel(Query<AriseProductCategoryEntity>(cmd, new { CategoryId = categoryId })).ToArray();
        }

        public AriseProductCategory[] SelectProductCategoryName(string name)
        {
            if (!name.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentOutOfRangeException("name");
            }
            // An empty id array means only the name filter is added.
            var cmd = BuildSqlString(name, new long[] {});
            return AriseProductCategoryEntityMapper.ToModel(Query<AriseProductCategoryEntity>(cmd, new { CategoryName = name })).ToArray();
        }

        public bool CheckIsExistCagetory()
        {
            string cmd = "select * from AriseProductCategory LIMIT 1";
            var entitys=Query<AriseProductCategoryEntity>(cmd, null);
            // Returns false when the query gives null or no rows, and true if at least one row
            // exists.
            if (entitys == null)
            {
                return false;
            }
            return entitys.Count() > 0;
        }
        /// <summary>
        /// Walks up from the given category through ParentId until it reaches a root (ParentId 0),
        /// linking each step as the single child of its parent. It returns the root with one chain
        /// of Children down to the starting category. If an id has no row, the walk stops and
        /// returns the chain built so far, or null if there is none.
        /// </summary>
        public AriseProductCategory GetCategroyPaths(long categoryId)
        {
            AriseProductCategory child = null;
            do
            {
                // The first pass looks up categoryId itself, and later passes look up the previous
                // node's ParentId, one query each. Example: leaf 30 with parent 20, whose parent
                // 10 has ParentId 0, returns 10 → Children [20] → Children [30].
                var parent = SelectProductCategoryName(child == null ? categoryId : child.ParentId).FirstOrDefault();
                if (parent == null)
                {
                    break;
                }
                if (child!=null)
                {
                    // Overwrites whatever Children the freshly loaded parent had, so the result
                    // holds only the path.
                    parent.Children = new List<AriseProductCategory>() { child };
                }
                child = parent;
            } while (child.ParentId != 0);
            return child;
        }
    }
}
