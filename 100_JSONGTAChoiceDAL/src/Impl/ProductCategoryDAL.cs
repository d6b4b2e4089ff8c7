/*
 * Keeps a tree of product categories in the ProductCategory table and reads it back, mapping
 * ChoiceProductCategoryEntity rows to AliProductCategory models with
 * ChoiceProductCategoryEntityMapper. The constructor runs ChoiceSchema.ProductSql before any other
 * call is possible. SaveProductCategory replaces the whole table inside one transaction and
 * flattens the tree by recursing through ChildCategories. Lookups by id or name build their SQL in
 * BuildSqlString. GetCategroyPaths repeats the id lookup up the ParentId links to build a single
 * chain from an ancestor down to the requested category.
 */
using Dapper;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.DAL.Entity;
using JSON.GTA.Choice.DAL.Mapper;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace JSON.GTA.Choice.DAL.Impl
{
    public class ProductCategoryDAL : DapperDalBase, IProductCategoryDAL
    {
        /// <summary>
        /// ChoiceSchema.ProductSql is executed every time an instance is constructed, before any
        /// query on the table.
        /// </summary>
        public ProductCategoryDAL(OnlineShop currentShop) : base(currentShop) { ExcuteSql(ChoiceSchema.ProductSql); }

        /// <summary>
        /// 检查是否存在类目
        /// </summary>
        public bool CheckIsExistCagetory()
        {
            // One row is enough to tell an empty table from a non-empty one.
            var sql = "select CategoryId from ProductCategory LIMIT 1";
            var entities = this.Query<ChoiceProductCategoryEntity>(sql, null);
            if (entities == null)
                return false;
            return entities.Count() > 0;
        }
        /// <summary>
        /// 判断当前类目是汽车类目
        /// </summary>
        public bool IsCarCascade(long categoryId)
        {
            var sql = "select Features from ProductCategory where CategoryId=@CategoryId";
            var list = this.Query<ChoiceProductCategoryEntity>(sql, new { CategoryId = categoryId });
            // The rows are scanned only when IsEmptyAndGreaterThanZero holds. The method returns
            // true at the first row whose Features marks a car or motor type.
            if (list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in list)
                {
                    if (!string.IsNullOrWhiteSpace(item.Features))
                    {
                        // Features must be a JSON object; malformed text makes JObject.Parse
                        // throw.
                        var feat = JObject.Parse(item.Features);
                        // A missing AE_FEATURE_CAR_TYPE key yields null, which matches neither
                        // value.
                        if (feat.Value<string>("AE_FEATURE_CAR_TYPE") == "car" || feat.Value<string>("AE_FEATURE_CAR_TYPE") == "motor")
                            return true;
                    }
                }
            }
            // The result is also false when no row is found or no row has Features.
            return false;
        }
        /// <summary>
        /// 保存产品类目
        /// </summary>
        /// <param name="categoryList">产品类目实体</param>
        public void SaveProductCategory(AliProductCategory[] categoryList)
        {
            // A null array and an array that fails the IsEmptyAndGreaterThanZero check both raise
            // ArgumentNullException.
            if (!categoryList.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentNullException("categoryList");
            }
            var delCmd = @"delete from ProductCategory";
            var cmd = @"insert into ProductCategory(CategoryId,ParentId,Names,Features,IsLeaf,Level)
                           values(@CategoryId,@ParentId,@Names,@Features,@IsLeaf,@Level)";

            // The delete and every insert run on the same connection and transaction.
            this.ExcuteSqlWithTran<bool>((connection, tran) =>
            {
                connection.Execute(delCmd, transaction: tran);
                // Dapper runs the insert once for each entity in the collection; this call inserts
                // only the top level.
                connection.Execute(cmd, ChoiceProductCategoryEntityMapper.ToEntity(categoryList), transaction: tran);
                // Each level is inserted before its children. For example, roots A and B, where A
                // has children A1 and A2 and A1 has A1a, are inserted in the order A, B, A1, A2,
                // A1a.
                foreach (var item in categoryList)
                {
                    if (item.ChildCategories.IsEmptyAndGreaterThanZero())
                    {
                        SaveProductCategory(cmd, connection, tran, item.ChildCategories);
                    }
                }
                return true;
            });
        }
        /// <summary>
        /// The same command, connection and transaction are passed down so that descendants join
        /// the outer transaction; the recursion goes as deep as the tree.
        /// </summary>
        private void SaveProductCategory(string cmd, IDbConnection connection, IDbTransaction tran, AliProductCategory[] categoryList)
        {
            connection.Execute(cmd, ChoiceProductCategoryEntityMapper.ToEntity(categoryList), transaction: tran);
            foreach (var item in categoryList)
            {
                if (item.ChildCategories.IsEmptyAndGreaterThanZero())
                {
                    SaveProductCategory(cmd, connection, tran, item.ChildCategories);
                }
            }
        }
        /// <summary>
        /// 查询所有产品类目
        /// </summary>
        public AliProductCategory[] SelectProductCategory()
        {
            // With an empty name and no ids, no clause is added and every row is returned.
            var cmd = BuildSqlString("");
            return ChoiceProductCategoryEntityMapper.ToModel(this.Query<ChoiceProductCategoryEntity>(cmd, null)).ToArray();
        }
        /// <summary>
        /// 依据类目ID或名称拼装SQL字符串
        /// </summary>
        private string BuildSqlString(string name = "", params long[] categoryId)
        {
            StringBuilder builder = new StringBuilder();
            // "where 1=1" lets each optional clause start with "and".
            builder.Append(" select * from ProductCategory where 1=1 ");
            if (!(string.IsNullOrEmpty(name)))
            {
                // The caller must supply @CategoryName with any wildcards; the name overload wraps
                // the name in %.
                builder.Append(" and Names like @CategoryName");
            }
            if (categoryId.IsEmptyAndGreaterThanZero())
            {
                // Dapper expands the long array bound to @CategoryId into a list of values for
                // "in".
                builder.Append(" and CategoryId in @CategoryId ");
            }
            return builder.ToString();
        }
        /// <summary>
        /// 按类目ID查询
        /// </summary>
        public AliProductCategory[] SelectProductCategoryName(params long[] categoryId)
        {
            // An id array that fails the check raises ArgumentOutOfRangeException.
            if (!categoryId.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentOutOfRangeException("categoryId");
            }
            var cmd = BuildSqlString("", categoryId);
            return ChoiceProductCategoryEntityMapper.ToModel(this.Query<ChoiceProductCategoryEntity>(cmd, new { CategoryId = categoryId })).ToArray();
        }
        /// <summary>
        /// 按名称查询
        /// </summary>
        public AliProductCategory[] SelectProductCategoryName(string name)
        {
            if (!name.IsEmptyAndGreaterThanZero())
            {
                throw new ArgumentOutOfRangeException("name");
            }
            var cmd = BuildSqlString(name);
            // For example, the name "Shoe" becomes "%Shoe%", which matches any Names value that
            // contains it.
            return ChoiceProductCategoryEntityMapper.ToModel(this.Query<ChoiceProductCategoryEntity>(cmd, new { CategoryName = "%" + name + "%" })).ToArray();
        }
        /// <summary>
        /// 查询所有产品类目路径
        /// </summary>
        /// <param name="categoryId">类目ID</param>
        /// <returns>返回所有产品类目路径</returns>
        public AliProductCategory GetCategroyPaths(long categoryId)
        {
            AliProductCategory categoryNode = null;
            do
            {
                // After the first step, each lookup is for the parent of the node found last. A
                // missing row stops the walk with the chain built so far, or null if there is none.
                var entity = this.SelectProductCategoryName(categoryNode == null ? categoryId : categoryNode.ParentCategoryId).FirstOrDefault();
                if (entity == null) { break; }
                // Each parent found gets the previous node as its only child, so siblings are
                // never loaded. For example, for id 30 with parent 20, whose parent is 10 with
                // parent 0, the lookups are 30, 20, 10 and the result is the chain 10, 20, 30.
                if (categoryNode != null) { entity.ChildCategories = new AliProductCategory[] { categoryNode }; }
                categoryNode = entity;
            }
            while (categoryNode.ParentCategoryId != 0);
            return categoryNode;
        }
    }
}
