/*
 * Stores and reads per-order oaid records in a SQLite table. Save writes the whole receive-info
 * object as JSON, together with its order id, oaid and a fresh timestamp, and Query reads it back
 * by order id. Delete removes rows whose timestamp is more than six months old. Save and Delete
 * wait on a shared static event, so only one of them runs at a time across all instances, while
 * Query goes through SqliteHelper without waiting on it.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 订单oaid信息操作
    /// </summary>
    public class OrderOaidInfoDAL : IOrderOaidInfo
    {
       
        /// <summary>
        /// Starts signaled, so the first WaitOne passes; each WaitOne resets it and the Set in a
        /// finally hands it to the next waiter, which makes it a process-wide exclusion for the
        /// writing methods.
        /// </summary>
        public static AutoResetEvent DBLock = new AutoResetEvent(true);
       
        /// <summary>
        /// 删除六个月之前记录
        /// </summary>
        public bool Delete()
        {
            // Taken before the connection is created and released in the finally below, so the
            // event is set again whether the delete succeeds or throws.
            DBLock.WaitOne();
            using (SQLiteConnection connection = new SQLiteConnection(DatabaseInfo.AliOaidInfo.ConnectionString))
            {
                try
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand(@"delete from AliOrderOaidRecord where UpdateTime<@UpdateTime", connection))
                    {
                        // The cutoff is six calendar months before the current local time; since
                        // Save refreshes UpdateTime on every write, only records not saved again
                        // within that span are removed.
                        command.Parameters.Add(new SQLiteParameter("@UpdateTime", DbType.DateTime){Value = DateTime.Now.AddMonths(-6)});
                        command.ExecuteReader();
                    }
                

                    return true;
                }
                catch (Exception ex)
                {
                    // Failures are reported with the connection string and then thrown on, so the
                    // method either returns true or throws and never returns false.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliOaidInfo.ConnectionString);
                    throw ex;
                }
                finally
                {
                    DBLock.Set();
                }
            }
        }

        /// <summary>
        /// 查询oaid对象
        /// </summary>
        public AliOrderReceiveInfo Query(long orderId)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * from AliOrderOaidRecord ");
                strSql.Append(" WHERE OrderId=@OrderId");

                SQLiteParameter[] cmdParams =
                {
                    new SQLiteParameter("@OrderId", DbType.Int64){Value = orderId}
                };

                var ds = SqliteHelper.ExecuteDataSet(DatabaseInfo.AliOaidInfo.ConnectionString, CommandType.Text, strSql.ToString(), cmdParams);

                // Only the first matching row is used; its AddressJson holds the whole object Save
                // serialized, so every property comes back, and no matching row gives null.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // create model
                    return JsonConvert.DeserializeObject<AliOrderReceiveInfo>(ds.Tables[0].Rows[0]["AddressJson"].ToString());
                }

                return null;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliOaidInfo.ConnectionString);
                throw;

            }
        }

        /// <summary>
        /// 保存oaid信息
        /// </summary>
        public bool Save(AliOrderReceiveInfo info)
        {
            DBLock.WaitOne();
            using (SQLiteConnection connection = new SQLiteConnection(DatabaseInfo.AliOaidInfo.ConnectionString))
            {
                try
                {
                    connection.Open();
                    SetBuyerLevel(info, connection);
                    return true;
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliOaidInfo.ConnectionString);
                    throw ex;
                }
                finally
                {
                    DBLock.Set();
                }
            }
        }

        /// <summary>
        /// 保存oaid信息
        /// </summary>
        private void SetBuyerLevel(AliOrderReceiveInfo info, SQLiteConnection connection)
        {
            StringBuilder strSql = new StringBuilder();
            // REPLACE removes any row that conflicts on a unique key of the table before
            // inserting, so saving again for the same key overwrites it instead of failing; with
            // no conflict it is a plain insert.
            strSql.Append("REPLACE into AliOrderOaidRecord(");
            strSql.Append("OrderId,Oaid,AddressJson,UpdateTime");
            strSql.Append(") values(");
            strSql.Append("@OrderId,@Oaid,@AddressJson,@UpdateTime");
            strSql.Append(");");

            SQLiteParameter[] cmdParams =
            {
                new SQLiteParameter("@OrderId", DbType.Int64){Value = info.OrderId},
                new SQLiteParameter("@Oaid", DbType.String){Value = info.Oaid},
                new SQLiteParameter("@AddressJson", DbType.String){Value = JsonConvert.SerializeObject(info)},
                new SQLiteParameter("@UpdateTime", DbType.DateTime){Value = DateTime.Now},
            };
            
            SqliteHelper.ExecuteNonQuery(connection, CommandType.Text, strSql.ToString(), cmdParams);
        }
    }
}
