/*
 * Stores and reads Wish shop records in the WishShop table of the SQLite shop database through
 * ADO.NET commands. Every public method opens its own connection from Helper.CreateShopConnection
 * and runs one statement. On failure it reports the exception through
 * StaticConfiguration.DatabaseShowMessage with the connection string, rethrows it, and closes the
 * connection in finally. Writes bind values as SQLite parameters, while the read methods load the
 * whole result into a DataSet and turn each row into a WishShop with getNewShop. The constructor
 * calls WishSchema.Ensure with the shop schema, so that runs before any method here can be used.
 */
#region Using Directives

using JSON.GTA.API.Contract;
using JSON.GTA.DAL.Dapper;
using JSON.GTA.Entity;
using JSON.GTA.Wish.DAL;
using JSON.GTA.Wish.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

#endregion

namespace JSON.GTA.Wish.DAL.Sqlite
{
	public class ShopDAL : IShopDAL
	{
		public ShopDAL(OnlineShop currentShop)
		{
			CurrentShop = currentShop;
			// This runs on every construction rather than once per process, so each new ShopDAL
			// repeats the call with the same connection string and script.
			WishSchema.Ensure(DatabaseInfo.WSShopDB.ConnectionString, WishSchema.ShopSql);
		}
		public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 插入或更新店铺
        /// </summary>
        /// <returns></returns>
        public bool InsertOrUpdateShop(WishShop shop)
        {
            // A fresh connection per call means nothing is shared between calls; the using block
            // disposes the connection after finally has closed it.
            using (SQLiteConnection connection = Helper.CreateShopConnection())
            {
                connection.Open();
                try
                {
                    // The connection must already be open here, because insertOrReplaceShop only
                    // creates a command on it and never opens or closes it.
                    return insertOrReplaceShop(shop,  connection);
                }
                catch (Exception ex)
                {
                    // The message is shown together with the connection string, then the same
                    // exception object is rethrown so the caller still sees the failure.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// 插入或替换操作
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        static bool insertOrReplaceShop(WishShop shop, SQLiteConnection connection)
        {
            // SQLite REPLACE deletes any stored row that clashes on a unique or primary key and
            // inserts the new one. As a result, a clash replaces the whole stored row with these
            // ten values instead of raising a constraint error.
            using (SQLiteCommand command = connection.CreateCommand())
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("replace into WishShop(");
                sbSql.Append("ShopSeqID,LoginMemberId,ShopName,ShopToken,"
                    + "ShopMerchantId,RefreshToken,UpdateTime,OrderLastTime,IsEnable,Currency");
                sbSql.Append(") values(");
                sbSql.Append("@ShopSeqID,@LoginMemberId,@ShopName,@ShopToken,"
                    + "@ShopMerchantId,@RefreshToken,@UpdateTime,@OrderLastTime,@IsEnable,@Currency");
                sbSql.Append(");");
                // Each placeholder in the statement has a parameter of the same name here, so
                // adding a column means changing both the column list, the values list and this
                // array.
                SQLiteParameter[] pars = new SQLiteParameter[]{
                    new SQLiteParameter("@ShopSeqID",DbType.Int32){Value = shop.ShopSeqID},
                    new SQLiteParameter("@LoginMemberId",DbType.Int32){Value = shop.LoginMemberId},
                    new SQLiteParameter("@ShopName",DbType.String, 200){Value = shop.ShopName},
                    new SQLiteParameter("@ShopToken",DbType.String, 250){Value =shop.ShopToken},
                    new SQLiteParameter("@ShopMerchantId",DbType.String, 250){Value =shop.ShopMerchantId},
                    new SQLiteParameter("@RefreshToken",DbType.String, 250){Value =shop.RefreshToken},
                    new SQLiteParameter("@UpdateTime",DbType.DateTime){Value =shop.UpdateTime},
                    new SQLiteParameter("@OrderLastTime",DbType.DateTime){Value =shop.OrderLastTime},
                    new SQLiteParameter("@IsEnable",DbType.Boolean){Value =shop.IsEnable},
                    new SQLiteParameter("@Currency",DbType.String){Value =shop.Currency}
                };
                Helper.AddParameter(command, pars);
                command.CommandType = CommandType.Text;
                command.CommandText = sbSql.ToString();
                // ExecuteNonQuery returns the number of rows changed; a REPLACE that writes
                // reports at least one, so false means nothing was stored.
                if (command.ExecuteNonQuery() > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 1.2升级至1.2.1时获取旧店铺
        /// </summary>
        /// <returns></returns>
        public WishShop[] GetOldShop()
        {
            using (SQLiteConnection connection = Helper.CreateShopConnection())
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        StringBuilder strSql = new StringBuilder();
                        // ifnull turns a NULL LoginMemberId into 1, so the filter matches rows
                        // whose LoginMemberId is NULL or exactly 1; a row with LoginMemberId 7 is
                        // left out. In SQLite, == is the equality operator.
                        strSql.AppendFormat("select * from WishShop where ifnull(loginmemberid,1)==1;");
                        // Only the first table of the DataSet is read, since the query yields a
                        // single result set.
                        using (DataSet dataSet = Helper.GetDataSet(strSql.ToString(), command))
                        {
                            using (DataTable dtAll = dataSet.Tables[0])
                            {
                                IList<WishShop> allShop = new List<WishShop>();
                                foreach (DataRow dr in dtAll.Rows)
                                {
                                    // Every matching row is converted, including ones with a NULL
                                    // LoginMemberId; those keep the WishShop default for
                                    // LoginMemberId because getNewShop skips that column.
                                    WishShop shop = getNewShop(dr);
                                    if (shop != null)
                                    {
                                        allShop.Add(shop);
                                    }
                                }
                                return allShop.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// 根据登陆者Id获取所有的店铺
        /// </summary>        
        public WishShop[] GetShop(int memberId)
        {
            using (SQLiteConnection connection = Helper.CreateShopConnection())
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        StringBuilder strSql = new StringBuilder();
                        // memberId is an int, so the formatted SQL holds only digits and an
                        // optional minus sign; for example, 5 gives select * from WishShop where
                        // LoginMemberId==5;. Rows with a NULL LoginMemberId never match, because
                        // NULL compared with a number is not true in SQLite.
                        strSql.AppendFormat("select * from WishShop where LoginMemberId=={0};", memberId);
                        using (DataSet dataSet = Helper.GetDataSet(strSql.ToString(), command))
                        {
                            using (DataTable dtAll = dataSet.Tables[0])
                            {
                                IList<WishShop> allShop = new List<WishShop>();
                                foreach (DataRow dr in dtAll.Rows)
                                {
                                    WishShop shop = getNewShop(dr);
                                    if (shop != null)
                                        allShop.Add(shop);
                                }
                                // When the member has no shops, this returns an empty array rather
                                // than null.
                                return allShop.ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }


        #region 方法
        /// <summary>
        /// 修改账号币种
        /// </summary>
        /// <param name="wishShop"></param>
        /// <param name="Currency"></param>
        /// <returns></returns>
        public bool UpdateCurrency(WishShop wishShop, string Currency)
        {
            // UpdateCurrency is not part of IShopDAL, so callers can reach it only through a
            // ShopDAL reference.
            using (SQLiteConnection connection = Helper.CreateShopConnection())
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        // Only the Currency column changes, on the rows whose ShopSeqID matches;
                        // the other columns keep their stored values.
                        command.CommandText = "Update WishShop set Currency=@Currency where ShopSeqID=@ShopSeqID";
                        SQLiteParameter[] pars = new SQLiteParameter[]{
                            new SQLiteParameter("@ShopSeqID", DbType.Int32){Value = wishShop.ShopSeqID},
                            new SQLiteParameter("@Currency", DbType.String){Value = Currency},
                        };
                        Helper.AddParameter(command, pars);
                        
                        // False means no row had that ShopSeqID, and no error is raised in that
                        // case.
                        return command.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// DataRow转换成实体类WishShop
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        WishShop getNewShop(DataRow dr)
        {
            // The entity is built column by column from a select * row, so every column read below
            // must exist in WishShop, or the DataRow indexer throws.
            WishShop shop = new WishShop();
            // A NULL column reads as DBNull, whose ToString is an empty string. So NULL ShopToken,
            // ShopName, ShopMerchantId, RefreshToken or Currency values come through as "" rather
            // than null.
            if (dr["ShopToken"].ToString() != null)
            {
                shop.ShopToken = dr["ShopToken"].ToString();
            }
            // LoginMemberId is skipped when it is NULL or blank text, and in that case the
            // property keeps its default.
            if (dr["LoginMemberId"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["LoginMemberId"].ToString()))
            {
                shop.LoginMemberId = Convert.ToInt32(dr["LoginMemberId"]);
            }
            if (dr["ShopSeqID"].ToString() != null)
            {
                // ShopSeqID and UpdateTime are converted without a DBNull check, so Convert throws
                // InvalidCastException if either column is NULL; stored rows need values there.
                shop.ShopSeqID = Convert.ToInt32(dr["ShopSeqID"]);
            }
            if (dr["ShopName"].ToString() != null)
            {
                shop.ShopName = dr["ShopName"].ToString();
            }
            if (dr["ShopMerchantId"] != null)
            {
                shop.ShopMerchantId = dr["ShopMerchantId"].ToString();
            }
            if (dr["RefreshToken"] != null)
            {
                shop.RefreshToken = dr["RefreshToken"].ToString();
            }
            if (dr["UpdateTime"].ToString() != null)
            {
                shop.UpdateTime = Convert.ToDateTime(dr["UpdateTime"]);
            }
            // OrderLastTime and IsEnable are set only when the column is not NULL; otherwise they
            // keep the WishShop defaults.
            if (dr["OrderLastTime"] != DBNull.Value && dr["OrderLastTime"].ToString() != null)
            {
                shop.OrderLastTime = Convert.ToDateTime(dr["OrderLastTime"]);
            }
            if (dr["IsEnable"] != DBNull.Value && dr["IsEnable"].ToString() != null)
            {
                shop.IsEnable = Convert.ToBoolean(dr["IsEnable"]);
            }
            if (dr["Currency"].ToString() != null)
            {
                shop.Currency = dr["Currency"].ToString();
            }
            // A WishShop object is returned for every row, never null.
            return shop;
        }
        /// <summary>
        /// 根据店铺SeqId删除该店铺,
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteShop(int id)
        {
            using (SQLiteConnection connection = Helper.CreateShopConnection())
            {
                connection.Open();
                try
                {
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        // Removes every row whose ShopSeqID equals id outright, rather than
                        // marking it disabled through IsEnable.
                        command.CommandText = "delete from WishShop where ShopSeqID=@ShopSeqID";
                        SQLiteParameter[] pars = new SQLiteParameter[]{
                            new SQLiteParameter("@ShopSeqID", DbType.Int32){Value = id}
                        };
                        Helper.AddParameter(command, pars);

                        // True when at least one row was deleted; an id with no stored row gives
                        // false without an error.
                        return command.ExecuteNonQuery() > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, connection.ConnectionString);
                    throw ex;
                }
                finally
                {
                    connection.Close();
                }
            }
        }
	}
}
