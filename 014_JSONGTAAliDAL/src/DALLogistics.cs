/*
 * Reads and deletes rows of the ALI_LOGISTICS table in a SQLite database and maps each row to a
 * MemberAliLogisticsWay through GetEntity. ConnectionString must be set before any call, since
 * every query reads it. Database errors are shown through StaticConfiguration.DatabaseShowMessage
 * together with the connection string, and are then rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using System.Data.Common;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    ///ALiBaBa物流接口DAL
    /// </summary>
    public class DALLogistics : ILogisticsDAL
    {
        /// <summary>
        /// 查询所有物流公司
        /// </summary>
        /// <returns></returns>
        public IEnumerable<MemberAliLogisticsWay> GetAllLogistics()
        {
            // GetAllLogistics is an iterator, so the query runs only when the result is first
            // enumerated, and it runs again on each new enumeration. Rows come back sorted by
            // DISPLAY_NAME.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,IS_DEFAULT, LOGISTICS_COMPANY, DISPLAY_NAME, SERVICE_NAME, MIN_PROCESSDAY, MAX_PROCESSDAY, TRACKINGNO_REGEX, RECOMMEND_ORDER, IS_SERVER, REMARK,TRACKING_WEBSITE  ");
            strSql.Append("  from ALI_LOGISTICS order by DISPLAY_NAME");

            DataSet ds = SqliteHelper.ExecuteDataSet(this.ConnectionString, CommandType.Text, strSql.ToString());
            // When no rows match, the sequence is empty rather than null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    yield return GetEntity(item);
                }
            }
        }

        /// <summary>
        /// A null row gives null. LOGISTICS_COMPANY, MIN_PROCESSDAY, MAX_PROCESSDAY and
        /// RECOMMEND_ORDER are selected by the query, but they are not copied here.
        /// </summary>
        private MemberAliLogisticsWay GetEntity(DataRow item)
        {
            if (item == null) return null;

            MemberAliLogisticsWay lw = new MemberAliLogisticsWay();
            lw.SeqId = item["ID"].ToInt32(0);
            // A DBNull IS_DEFAULT counts as false. Any other value goes through
            // SQLiteConvert.ToBoolean.
            lw.IsDefault = item["IS_DEFAULT"] != DBNull.Value && SQLiteConvert.ToBoolean(item["IS_DEFAULT"]);
            lw.DisplayName = item["DISPLAY_NAME"].ToString();
            lw.ServiceName = item["SERVICE_NAME"].ToString();
            lw.TrackingWebSite = item["TRACKING_WEBSITE"].ToString();
            lw.TrackingNoRegex = item["TRACKINGNO_REGEX"].ToString();

            // An empty IS_SERVER, which includes DBNull because it converts to an empty string,
            // leaves IsSystem at its default. "1" or "true" in any letter case sets it true, and
            // any other text such as "0" sets it false.
            if (item["IS_SERVER"].ToString() != "")
            {
                if (((item["IS_SERVER"].ToString() == "1") || (item["IS_SERVER"].ToString().ToLower() == "true")))
                {
                    lw.IsSystem = true;
                }
                else
                {
                    lw.IsSystem = false;
                }
            }
            lw.Remark = item["REMARK"].ToString();

            return lw;
        }

        /// <summary>
        /// 清除数据库中系统自带物流公司
        /// </summary>
        public void DelServerLogisticses()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from ALI_LOGISTICS ");
                strSql.Append(" where IS_SERVER=@IS_SERVER");
                // Removes every row whose IS_SERVER matches a bound boolean true. Rows the user
                // added, with a false flag, remain.
                SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@IS_SERVER", DbType.Boolean)         };
                parameters[0].Value = true;

                SqliteHelper.ExecuteNonQuery(this.ConnectionString, CommandType.Text, strSql.ToString(), parameters);

            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.ConnectionString);

                throw;
            }
        }


        /// <summary>
        /// 删除配送方式
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool DeleteLogistics(int ID)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("delete from ALI_LOGISTICS ");
                strSql.Append(" where ID=@ID");
                SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@ID", DbType.Int64)         };
                parameters[0].Value = ID;

                // Returns true whenever no exception occurs, even if no row had this ID.
                SqliteHelper.ExecuteNonQuery(this.ConnectionString, CommandType.Text, strSql.ToString(), parameters);
                return true;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.ConnectionString);

                throw;
            }
        }



        public MemberAliLogisticsWay GetLogistics(string display_name, string service_name)
        {
            try
            {
                // Both names must match exactly. A null argument is bound as an empty string, so
                // it only matches rows whose column is an empty string, not NULL. Only the first
                // matching row is mapped, and no match gives null.
                string strSql = "select * from  ali_logistics where DISPLAY_NAME=@DISPLAY_NAME and SERVICE_NAME=@SERVICE_NAME";
                SQLiteParameter[] parameters = new SQLiteParameter[]
                {
                    new SQLiteParameter("@DISPLAY_NAME", DbType.String){Value = display_name ?? string.Empty},
                    new SQLiteParameter("@SERVICE_NAME", DbType.String){Value = service_name ?? string.Empty},
                };

                DataTable dt = SqliteHelper.ExecuteDataSet(this.ConnectionString, CommandType.Text, strSql, parameters).Tables[0];
                MemberAliLogisticsWay lw = null;
                if (dt != null && dt.Rows.Count > 0)
                {
                    lw = new MemberAliLogisticsWay();
                    lw = GetEntity(dt.Rows[0]);
                    return lw;
                }
                return null;
            }
            catch (Exception exp)
            {
                StaticConfiguration.DatabaseShowMessage(exp.Message, this.ConnectionString);
                throw;
            }

        }




        /// <summary>
        /// 获取或者设置数据库连接
        /// </summary>
        public string ConnectionString { get; set; }
    }
}
