/*
 * Reads and replaces the whole ALI_FREIGHT_TEMPLATE table in the shop's product database. Setting
 * CurrentShop fetches the shared per-shop write lock. SaveAll takes that lock, clears the table
 * and inserts the given list in one transaction, then releases the lock. ReadAll takes no lock and
 * maps each row through GetEntity.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.DAL;
using System.Threading;
using System.Text;
using System;

namespace JSON.GTA.Ali.DAL
{
    public class DALFreightTemplate : IFreightTemplateDAL
    {
        /// <summary>
        /// Shared per-shop event taken from CommonDAL; it stays null until CurrentShop is set to a
        /// non-null shop, and SaveAll needs it.
        /// </summary>
        AutoResetEvent DBLock;
        private OnlineShop _currentShop;
        /// <summary>
        /// 当前程序使用的店铺
        /// </summary>
        public OnlineShop CurrentShop
        {
            get
            {
                return _currentShop;
            }
            set
            {
                _currentShop = value;
                // The lock is looked up by the shop's Nickname, so every DAL object for the same
                // nickname waits on the same event.
                if (value != null)
                    DBLock = CommonDAL.GetCurrentDBLock(value.Nickname);
            }
        }

        /// <summary>
        /// 查询全部物流方式
        /// </summary>
        /// <returns></returns>
        public IList<AliFreightTemplate> ReadAll()
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select * ");
                strSql.Append(" FROM ALI_FREIGHT_TEMPLATE ");
                IList<AliFreightTemplate> items = new List<AliFreightTemplate>();
                // The select uses no parameters, so an empty parameter array is passed.
                DataSet ds = SqliteHelper.ExecuteDataSet(this.CurrentShop.ProductConnectionString, CommandType.Text, strSql.ToString(), new SQLiteParameter[0]);
                // A null DataSet gives an empty list rather than an error.
                if (ds != null)
                {
                    foreach (DataRow item in ds.Tables[0].Rows)
                    {
                        AliFreightTemplate entity = GetEntity(item);
                        items.Add(entity);
                    }
                }
                return items;
            }
            catch (System.Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                throw ex;
            }
        }

        /// <summary>
        /// DataRow 转换为 AliFreightTemplate
        /// </summary>
        private AliFreightTemplate GetEntity(DataRow dr)
        {
            AliFreightTemplate item = new AliFreightTemplate();
            if (dr != null)
            {
                // DBNull turns into an empty string through ToString, so a missing id leaves ID at
                // its default.
                if (dr["TEMPLATE_ID"].ToString() != "")
                {
                    item.ID = long.Parse(dr["TEMPLATE_ID"].ToString());
                }
                item.Name = dr["NAME"].ToString();
                // IS_DEFAULT counts as true for "1" or "true" in any letter case; any other
                // non-empty value gives false, and an empty value leaves the default.
                if (dr["IS_DEFAULT"].ToString() != "")
                {
                    if ((dr["IS_DEFAULT"].ToString() == "1") || (dr["IS_DEFAULT"].ToString().ToLower() == "true"))
                    {
                        item.IsDefault = true;
                    }
                    else
                    {
                        item.IsDefault = false;
                    }
                }
                return item;
            }
            // Only a null row gives null; ReadAll adds the result to the list without checking it.
            return null;
        }

        /// <summary>
        /// 保存处理(先clear再保存)
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public void SaveAll(IList<AliFreightTemplate> items)
        {
            // Blocks until no other writer for this shop holds the event; the finally block below
            // releases it.
            DBLock.WaitOne();
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                // The shop's event is also passed to BeginLockedTransaction.
                using (SQLiteTransaction trans = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        string deleteSql = "DELETE FROM ALI_FREIGHT_TEMPLATE";
                        using (SQLiteCommand deleteCommand = new SQLiteCommand(deleteSql, conn, trans))
                        {
                            deleteCommand.ExecuteNonQuery();
                        }
                        // With a null list the table is only cleared, so a save of null leaves
                        // ALI_FREIGHT_TEMPLATE empty.
                        if (items != null)
                        {
                            deleteSql = "INSERT INTO ALI_FREIGHT_TEMPLATE(TEMPLATE_ID,NAME,IS_DEFAULT) values (@TEMPLATE_ID,@NAME,@IS_DEFAULT);";
                            // One parameter array serves every row: its values are overwritten
                            // before each command runs, and deleteSql now holds the insert text.
                            SQLiteParameter[] parameters = 
                            {
                            new SQLiteParameter("@TEMPLATE_ID",DbType.Int64),
                            new SQLiteParameter("@NAME",DbType.String,200),
                            new SQLiteParameter("@IS_DEFAULT",DbType.Boolean)
                            };

                            foreach (AliFreightTemplate item in items)
                            {
                                using (SQLiteCommand cmd = new SQLiteCommand(deleteSql, conn, trans))
                                {
                                    parameters[0].Value = item.ID;
                                    parameters[1].Value = item.Name;
                                    parameters[2].Value = item.IsDefault;
                                    cmd.Parameters.AddRange(parameters);
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        // The delete and all inserts commit together, so readers see either the
                        // old table or the full new list.
                        trans.Commit();//提交事务 
                    }
                    catch (System.Exception ex)
                    {
                        // On any failure the delete is undone too, leaving the previous rows in
                        // place, and the error is reported and rethrown.
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                        throw;
                    }
                    finally
                    {
                        // The event is set in finally so the next writer for this shop is released
                        // whether the save worked or failed.
                        DBLock.Set();
                        conn.Close();
                    }
                }
            }
        }
    }
}
