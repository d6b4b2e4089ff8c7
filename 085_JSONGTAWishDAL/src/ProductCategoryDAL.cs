/*
 * Reads and rewrites the ProductCategorys table of the shop's product database with Dapper, after
 * the constructor has made sure the product schema exists. Saving replaces the whole table inside
 * one transaction and walks the category tree depth-first, so every level is inserted. Lookups
 * share BuildSqlString, which appends only the filters that were given. Rows come back as flat
 * CategoryModel objects and are mapped to ProductCategory by ProductCategoryEntityMapper.
 */
using Dapper;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.Wish.Entity;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace JSON.GTA.Wish.DAL
{
    public class ProductCategoryDAL : DapperDalBase, IProductCategoryDAL
    {
        public ProductCategoryDAL(OnlineShop currentShop)
            : base(currentShop)
        {
            // Runs on every construction, so the table exists before any query in this class.
            WishSchema.Ensure(currentShop.ProductConnectionString, WishSchema.ProductSql);
        }

        public bool CheckIsExistCagetory()
        {
            string sql = @"select CategoryId from ProductCategorys LIMIT 1";
            // LIMIT 1 keeps the check cheap: the result has one row or none.
            var ret = Query<CategoryModel>(sql);
            if (ret == null)
            {
                return false;
            }
            return ret.Count() > 0;
        }

        public void SaveProductCategory(ProductCategory[] categoryList)
        {
            // The input is rejected before anything is deleted, so a failing call leaves the table
            // unchanged.
            if (categoryList.IsEmptyAndGreaterThanZero() == false)
            {
                throw new ArgumentNullException("categoryList");
            }
            string delCmd = "delete from ProductCategorys";
            string cmd = @"insert into ProductCategorys(CategoryId,ParentId,CategroyName,IsLeaf)
                           values(@CategoryId,@ParentId,@CategroyName,@IsLeaf)";
            this.ExcuteSqlWithTran<bool>((connection, tran) =>
            {
                // The delete and all inserts share tran, so a failure anywhere in the tree rolls
                // the table back to its old contents.
                connection.Execute(delCmd, null, tran);
                // Dapper runs the insert once for each element of the array that ToEntity
                // produces, covering only this level, not the children.
                connection.Execute(cmd, categoryList.ToEntity(), tran);
                foreach (var p in categoryList)
                {
                    if (p.Child.IsEmptyAndGreaterThanZero())
                        SaveProductCategory(cmd, connection, tran, p.Child);
                }
                return true;
            });
        }

        /// <summary>
        /// Recurses through the same connection and transaction. Each level is inserted before its
        /// children, and ParentId links the rows.
        /// </summary>
        private void SaveProductCategory(string cmd, IDbConnection connection, IDbTransaction tran, ProductCategory[] categoryList)
        {
            connection.Execute(cmd, categoryList.ToEntity(), tran);
            foreach (var p in categoryList)
            {
                if (p.Child.IsEmptyAndGreaterThanZero())
                    SaveProductCategory(cmd, connection, tran, p.Child);
            }
        }

        public ProductCategory[] SelectProductCategory()
        {
            string sql = BuildSqlString();
            var ret = this.Query<CategoryModel>(sql);
            return ret.ToModel().ToArray();
        }

        private string BuildSqlString(string name = "", params long[] categoryId)
        {
            StringBuilder sb = new StringBuilder();
            // The always-true 1=1 lets each optional filter start with "and", whatever filters
            // come before it.
            sb.Append(" select * from ProductCategorys where 1=1 ");
            if (!string.IsNullOrEmpty(name))
            {
                // SQLite's || operator concatenates the wildcards around the bound name, so the
                // value stays a parameter and is not spliced into the text.
                sb.Append(" and CategroyName like '%' || @CategoryName || '%'");
            }
            if (categoryId.IsEmptyAndGreaterThanZero())
            {
                // Dapper expands the bound array into a list for IN, so ids 3 and 7 become a
                // two-value list.
                sb.Append(" and CategoryId in @CategoryId ");
            }
            return sb.ToString();
        }

        public ProductCategory[] SelectProductCategoryName(params long[] categoryId)
        {
            if (categoryId.IsEmptyAndGreaterThanZero() == false)
            {
                throw new ArgumentOutOfRangeException("categoryId");
            }
            string sql = BuildSqlString("", categoryId);
            // The anonymous property name must match @CategoryId in the text built above.
            var ret = this.Query<CategoryModel>(sql, new { CategoryId = categoryId });
            return ret.ToModel().ToArray();
        }

        public ProductCategory[] SelectProductCategoryName(string name)
        {
            if (name.IsEmptyAndGreaterThanZero() == false)
            {
                throw new ArgumentOutOfRangeException("name");
            }
            string sql = BuildSqlString(name);
            var ret = this.Query<CategoryModel>(sql, new { CategoryName = name });
            return ret.ToModel().ToArray();
        }
    }
}
