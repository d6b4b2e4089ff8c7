/*
 * Keeps a shop's Ali promise templates, holding only ID and NAME, in the ALI_PROMISETEMPLATE table
 * of the shop's product database. CurrentShop must be set to a non-null shop first, which also
 * fetches the DBLock event from CommonDAL for its Nickname. ReadAll maps each row through
 * GetEntity, and SaveAll replaces the table's whole contents under that lock in one transaction.
 * Both report failures through StaticConfiguration.DatabaseShowMessage and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Threading;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.DAL;

namespace JSON.GTA.Ali.DAL
{
    public class DALPromiseTemplate : IPromiseTemplateDAL
    {
        private AutoResetEvent DBLock;
        private OnlineShop _currentShop;
        public OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                _currentShop = value;
                if (value != null)
                    DBLock = CommonDAL.GetCurrentDBLock(value.Nickname);
            }
        }

        /// <summary>
        /// Reads without taking the lock, and an empty table gives an empty list. Columns returned
        /// by select * other than ID and NAME are ignored.
        /// </summary>
        public IList<AliPromiseTemplate> ReadAll()
        {
            try
            {
                IList<AliPromiseTemplate> list = new List<AliPromiseTemplate>();
                string sqlString = "select * FROM ALI_PROMISETEMPLATE";
                using (DataSet ds = SqliteHelper.ExecuteDataSet(CurrentShop.ProductConnectionString, CommandType.Text, sqlString))
                {
                    DataTable dt = ds.Tables[0];
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            list.Add(GetEntity(dr));
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {

                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                throw;
            }
        }

        private AliPromiseTemplate GetEntity(DataRow dr)
        {
            AliPromiseTemplate entity = new AliPromiseTemplate();
            // A NULL ID reads as an empty string, leaving OnineID at the default of a new
            // AliPromiseTemplate.
            if (dr["ID"].ToString() != "")
            {
                entity.OnineID = Convert.ToInt64(dr["ID"]);
            }
            entity.Name = dr["NAME"].ToString();
            return entity;
        }

        /// <summary>
        /// Deletes every row, then inserts one row per item in the same transaction, committed at
        /// the end. Any failure rolls back, so the old rows stay. A null items still runs the
        /// DELETE, which empties the table.
        /// </summary>
        public void SaveAll(IEnumerable<AliPromiseTemplate> items)
        {
            // Taken before the connection opens and released in finally. If Open or
            // BeginTransaction throws, BeginLockedTransaction signals the event again itself.
            DBLock.WaitOne();
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                using (SQLiteTransaction transaction = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        string sqlString = "DELETE FROM ALI_PROMISETEMPLATE";
                        using (SQLiteCommand command = new SQLiteCommand(sqlString, conn, transaction))
                        {
                            command.ExecuteNonQuery();
                        }
                        if (items != null)
                        {
                            sqlString = "INSERT INTO ALI_PROMISETEMPLATE(ID,NAME) " +
                                        "values (@ID,@NAME);";
                            // The parameter array is built once; for each item its values are
                            // overwritten and it is added to that item's new command before
                            // executing.
                            SQLiteParameter[] parameters = new SQLiteParameter[]
                                {
                                    new SQLiteParameter("@ID",DbType.Int64),
                                    new SQLiteParameter("@NAME",DbType.String,200)
                                };
                            foreach (var item in items)
                            {
                                using (SQLiteCommand command = new SQLiteCommand(sqlString, conn, transaction))
                                {
                                    parameters[0].Value = item.OnineID;
                                    parameters[1].Value = item.Name;
                                    command.Parameters.AddRange(parameters);
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                        throw;
                    }
                    finally
                    {
                        // Signalled after commit and rollback alike, releasing the next waiter on
                        // this shop's lock.
                        DBLock.Set();
                        conn.Close();
                    }
                }
            }
        }
    }
}
