/*
 * Reads and writes a shop's custom product detail modules in the ALI_PRODUCT_MODULEINFO table of
 * the database registered under DatabaseType.PlatformData for CurrentShop, which must be set
 * before any call. Every method goes through SqliteHelper and takes no lock. On failure each
 * passes the message and connection string to StaticConfiguration.DatabaseShowMessage before
 * rethrowing. Add and Update bind the same eight columns in the same way, and GetEntity maps a row
 * back into ProductDetailModuleInfo, so the enum and date conversions in the two directions must
 * be kept in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.Data;
using JSON.GTA.Entity;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 运营中心商品详情模板数据里昂
    /// </summary>
    public class DALProductDetailModule : IProductDetailModuleDAL
    {
        /// <summary>
        /// 获取当前店铺的所有自定义商品详情模板
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ProductDetailModuleInfo> GetAllModules()
        {
            try
            {
                IList<ProductDetailModuleInfo> result = new List<ProductDetailModuleInfo>();
                string sql = @"select MODULE_ID,MODULE_NAME,MODULE_TYPE,MODULE_STATUS,MODULE_CONTENTS,DISPLAY_CONTENT,MODIFIED_DATE,CREATEDDATE from ALI_PRODUCT_MODULEINFO";

                // Tables[0] holds the rows of the single select, which GetEntity maps one by one.
                DataTable dt = SqliteHelper.ExecuteDataSet(this.CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString, CommandType.Text, sql).Tables[0];

                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        result.Add(GetEntity(dr));
                    }
                }

                // An empty table yields an empty list rather than null.
                return result;
            }
            catch (Exception ex)
            {

                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString);
                throw;
            }
        }
        /// <summary>
        /// 删除自定义商品详情模板
        /// </summary>
        /// <param name="delModule"></param>
        /// <returns></returns>
        public bool Del(ProductDetailModuleInfo delModule)
        {
            // Deletes by MODULE_ID only and returns true whenever the statement runs without
            // throwing, even if no row had that id.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from ALI_PRODUCT_MODULEINFO ");
                strSql.Append(" where MODULE_ID=@MODULE_ID");

                SQLiteParameter param = new SQLiteParameter("@MODULE_ID", DbType.Int64, 4);
                param.Value = delModule.Id;

                SqliteHelper.ExecuteNonQuery(CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString, CommandType.Text, strSql.ToString(), param);

                return true;
            }
            catch (Exception ex)
            {

                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString);
                throw;
            }
        }

        public OnlineShop CurrentShop
        {
            get;
            set;
        }

        /// <summary>
        /// The row count from SqliteHelper decides the result: true when at least one row was
        /// written. Type and Status are converted to byte and stored as integers, and GetEntity
        /// reverses this with byte.Parse.
        /// </summary>
        public bool Add(ProductDetailModuleInfo newModule)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into ALI_PRODUCT_MODULEINFO(");
                strSql.Append("MODULE_ID,MODULE_NAME,MODULE_TYPE,MODULE_STATUS,MODULE_CONTENTS,DISPLAY_CONTENT,MODIFIED_DATE,CREATEDDATE");
                strSql.Append(") values (");
                strSql.Append("@MODULE_ID,@MODULE_NAME,@MODULE_TYPE,@MODULE_STATUS,@MODULE_CONTENTS,@DISPLAY_CONTENT,@MODIFIED_DATE,@CREATEDDATE");
                strSql.Append("); ");

                SQLiteParameter[] param = new SQLiteParameter[]
				{
                    new SQLiteParameter("@MODULE_ID", DbType.Int64,8){Value =newModule.Id },
                    new SQLiteParameter("@MODULE_NAME", DbType.String,100){Value =newModule.Name },
                    new SQLiteParameter("@MODULE_TYPE", DbType.Int64){Value =(Byte)newModule.Type },
                    new SQLiteParameter("@MODULE_STATUS", DbType.Int64){Value =(Byte)newModule.Status },
                     new SQLiteParameter("@MODULE_CONTENTS", DbType.String){Value =newModule.ModuleContents },
                    new SQLiteParameter("@DISPLAY_CONTENT", DbType.String,1000){Value =newModule.DisplayContent },
                    new SQLiteParameter("@MODIFIED_DATE", DbType.Date){Value =newModule.ModifiedDate },
                    new SQLiteParameter("@CREATEDDATE", DbType.Date){Value =newModule.CreatedDate }
		
				};
                return SqliteHelper.ExecuteNonQuery(CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString, CommandType.Text, strSql.ToString(), param) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString);
                throw;
            }

        }

        /// <summary>
        /// Uses SQLite's REPLACE, that is INSERT OR REPLACE. A row that clashes on a unique or
        /// primary key is deleted and the new one inserted, and with no clash the module is simply
        /// inserted, so Update also creates missing modules. All eight columns are rewritten,
        /// including CREATEDDATE, so the caller must pass the original creation date to keep it.
        /// </summary>
        public bool Update(ProductDetailModuleInfo newModule)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("REPLACE into ALI_PRODUCT_MODULEINFO(");
                strSql.Append("MODULE_ID,MODULE_NAME,MODULE_TYPE,MODULE_STATUS,MODULE_CONTENTS,DISPLAY_CONTENT,MODIFIED_DATE,CREATEDDATE");
                strSql.Append(") values (");
                strSql.Append("@MODULE_ID,@MODULE_NAME,@MODULE_TYPE,@MODULE_STATUS,@MODULE_CONTENTS,@DISPLAY_CONTENT,@MODIFIED_DATE,@CREATEDDATE");
                strSql.Append(") ");

                SQLiteParameter[] param = new SQLiteParameter[]
				{
                    new SQLiteParameter("@MODULE_ID", DbType.Int64,8){Value =newModule.Id },
                    new SQLiteParameter("@MODULE_NAME", DbType.String,100){Value =newModule.Name },
                    new SQLiteParameter("@MODULE_TYPE", DbType.Int64){Value =(Byte)newModule.Type },
                    new SQLiteParameter("@MODULE_STATUS", DbType.Int64){Value =(Byte)newModule.Status },
                     new SQLiteParameter("@MODULE_CONTENTS", DbType.String){Value =newModule.ModuleContents },
                    new SQLiteParameter("@DISPLAY_CONTENT", DbType.String,1000){Value =newModule.DisplayContent },
                    new SQLiteParameter("@MODIFIED_DATE", DbType.Date){Value =newModule.ModifiedDate },
                    new SQLiteParameter("@CREATEDDATE", DbType.Date){Value =newModule.CreatedDate }
				};
                return SqliteHelper.ExecuteNonQuery(CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString, CommandType.Text, strSql.ToString(), param) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.Databases[DatabaseType.PlatformData].ConnectionString);
                throw;
            }
        }


        /// <summary>
        /// Builds an entity from one row; a null row gives null. Every column is read through
        /// ToString, and a database NULL (DBNull) becomes an empty string. Numeric and date columns
        /// are therefore parsed only when non-empty and otherwise keep the defaults of a new
        /// ProductDetailModuleInfo, while NULL text columns become empty strings.
        /// </summary>
        private ProductDetailModuleInfo GetEntity(DataRow dr)
        {
            ProductDetailModuleInfo model = new ProductDetailModuleInfo();
            if (dr != null)
            {
                if (dr["MODULE_ID"].ToString() != "")
                {
                    model.Id = long.Parse(dr["MODULE_ID"].ToString());
                }
                model.Name = dr["MODULE_NAME"].ToString();
                if (dr["MODULE_TYPE"].ToString() != "")
                {
                    // byte.Parse throws OverflowException for a stored value outside 0–255 and
                    // FormatException for non-numeric text; GetAllModules reports the error and
                    // rethrows it.
                    model.Type = (JSON.GTA.Ali.Entity.ModuleType)byte.Parse(dr["MODULE_TYPE"].ToString());
                }
                if (dr["MODULE_STATUS"].ToString() != "")
                {
                    model.Status = (JSON.GTA.Ali.Entity.DetailModuleState)byte.Parse(dr["MODULE_STATUS"].ToString());
                }
                model.ModuleContents = dr["MODULE_CONTENTS"].ToString();
                model.DisplayContent = dr["DISPLAY_CONTENT"].ToString();
                if (dr["MODIFIED_DATE"].ToString() != "")
                {
                    // Cast directly, so the provider must return this column as a DateTime; any
                    // other stored type throws InvalidCastException.
                    model.ModifiedDate = (DateTime)dr["MODIFIED_DATE"];
                }
                if (dr["CREATEDDATE"].ToString() != "")
                {
                    model.CreatedDate = (DateTime)dr["CREATEDDATE"];
                }
                return model;
            }
            return null;
        }
    }
}
