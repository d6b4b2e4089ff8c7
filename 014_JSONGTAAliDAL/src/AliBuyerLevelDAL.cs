/*
 * Reads and writes buyer levels cached in a SQLite table keyed by the buyer login. A read returns
 * the stored level only while its UpdateTime is 20 days old or less, and null otherwise. A write
 * goes through SaveOrReplate, which holds a process-wide lock and a transaction around a single
 * REPLACE. The REPLACE stamps the current time, and that time is what the next read's age check
 * measures. Errors are reported through StaticConfiguration and then rethrown to the caller.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;

namespace JSON.GTA.Ali.DAL
{
    public class AliBuyerLevelDAL : IAliBuyerLevelDAL
    {
        /// <summary>
        /// Shared by every instance and starts signalled, so the first writer passes straight
        /// through. Each WaitOne must be paired with the Set in SaveOrReplate's finally block, or
        /// every later save blocks for good.
        /// </summary>
        public static AutoResetEvent DBLock = new AutoResetEvent(true);
        /// <summary>
        /// Returns null both when there is no row and when the row is stale. Callers cannot tell a
        /// missing buyer from an expired one. Example: a row updated 21 days ago gives TotalDays of
        /// about 21, which is over 20, so the result is null.
        /// </summary>
        public string GetBuyerLevel(string buyerCn)
        {
            try
            {

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT Level,UpdateTime from BuyerLevels ");
                strSql.Append(" WHERE BuyerLoginCn=@BuyerLoginCn");
                SQLiteParameter[] parameters = new SQLiteParameter[]{
					        new SQLiteParameter("@BuyerLoginCn",DbType.String,4){ Value =buyerCn }};
                var ds = SqliteHelper.ExecuteDataSet(DatabaseInfo.AliBuyerLevel.ConnectionString, CommandType.Text,strSql.ToString(), parameters);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    var dr = ds.Tables[0].Rows[0];
                    // A direct cast, so the UpdateTime column must come back from the provider as
                    // a DateTime value.
                    var date = (DateTime)dr["UpdateTime"];
                    if ((DateTime.Now - date).TotalDays > 20)
                    {
                        return null;
                    }
                    else
                    {
                        return dr["Level"].ToString();
                    }                  
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The error is reported with the connection string, then rethrown with its
                // original stack trace.
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliBuyerLevel.ConnectionString);
                throw;
            }
        }

        /// <summary>
        /// Inserts or overwrites the level for one buyer and returns true on commit. On failure it
        /// rolls back, reports the error and throws, so it never returns false.
        /// </summary>
        public bool SaveOrReplate(string buyerCn, string level)
        {
            // Waits for the shared lock, so only one save runs at a time across all instances.
            DBLock.WaitOne();
            using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliBuyerLevel.ConnectionString))
            {
                using (SQLiteTransaction trans = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        SetBuyerLevel(buyerCn, level,trans);
                        trans.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliBuyerLevel.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        conn.Close();
                        DBLock.Set();
                    }
                }
            }
        }

        /// <summary>
        /// Relies on the caller's transaction and does not open or close a connection itself.
        /// REPLACE removes any row that collides on a unique or primary key and inserts this one.
        /// UpdateTime is set to now, which restarts the 20-day window checked by GetBuyerLevel.
        /// </summary>
        private void SetBuyerLevel(string buyerCn, string level, SQLiteTransaction transaction)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("REPLACE into BuyerLevels(");
            strSql.Append("BuyerLoginCn,Level,UpdateTime");
            strSql.Append(") values(");
            strSql.Append("@BuyerLoginCn,@Level,@UpdateTime");
            strSql.Append(");");
            SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@BuyerLoginCn", DbType.String){ Value =buyerCn},
					 new SQLiteParameter("@Level", DbType.String){ Value =level},
                        new SQLiteParameter("@UpdateTime", DbType.DateTime){ Value =DateTime.Now}
                    };
            SqliteHelper.ExecuteNonQuery(transaction, CommandType.Text, strSql.ToString(), parameters);
        }
    }
}
