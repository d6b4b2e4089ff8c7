/*
 * Stores forecast records for Ali orders in a SQLite table and reads them back. A record is found
 * by its PacketId and ShopId pair, or by its SeqId row id when deleting. Most methods open their
 * own connection, run one command and close it again in a finally block. Reads go through
 * getForecas, which turns one reader row into an entity. Errors are reported through
 * StaticConfiguration with the database file path and then rethrown.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace JSON.GTA.Ali.DAL
{
    public class AliForecasRecordDAL : IAliForecasRecordDAL
    {
        /// <summary>
        /// Deletes by SeqId, the row id that Save returns. It returns true only if a row was
        /// actually removed. The id is formatted straight into the SQL text rather than bound as a
        /// parameter.
        /// </summary>
        public bool Delete(AliForecasRecord record)
        {
            try
            {
                string sql = string.Format("delete from AliOrderForecasRecord where SeqId={0}", record.SeqId);
                using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
                {
                    conn.Open();
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                        {
                            command.CommandType = CommandType.Text;
                            var result = command.ExecuteNonQuery();
                            return result > 0;
                        }
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// Removes records with ForecasStatus 1 whose ForecasTime is earlier than today shifted by
        /// historyDay days. The cutoff is today plus historyDay, so a past cutoff needs a negative
        /// value. Example: historyDay = -30 deletes status-1 records older than 30 days before
        /// today.
        /// </summary>
        public bool TimerDelete(int historyDay)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    var date = DateTime.Now.AddDays(historyDay);
                    string sql = "delete from AliOrderForecasRecord where ForecasStatus=1 and ForecasTime<@ForecasTime";
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.CommandType = CommandType.Text;
                        // The cutoff is bound as text in yyyy-MM-dd form, so the test is a
                        // comparison of ForecasTime against that string.
                        command.Parameters.Add(new SQLiteParameter("@ForecasTime", DbType.String) { Value = date.ToString("yyyy-MM-dd") });
                        var result = command.ExecuteNonQuery();
                        return result > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns the first row that matches the packet and shop, or null when none matches.
        /// </summary>
        public AliForecasRecord GetByPackCode(string packetId,int shopId)
        {
            string sql = "select * from AliOrderForecasRecord where PacketId=@PacketId and ShopId=@ShopId";
            using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                    {
                        command.Parameters.Add(new SQLiteParameter("@PacketId", DbType.String) { Value = packetId });
                        command.Parameters.Add(new SQLiteParameter("@ShopId", DbType.Int64) { Value = shopId });
                        using (var dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // Returning inside the loop ends the read after the first row, so
                                // any duplicate rows are ignored.
                                return getForecas(dataReader);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
            return null;
        }


        /// <summary>
        /// Maps the current reader row onto a new AliForecasRecord. The status is read as an int
        /// and narrowed to a byte before the enum cast, so only stored values from 0 to 255 keep
        /// their meaning. ShopId is the only read given an extra argument, 0.
        /// </summary>
        private static AliForecasRecord getForecas(SQLiteDataReader dataReader)
        {
            return new AliForecasRecord()
            {
                TargeLogisticsComplany = SqliteHelper.GetString(dataReader, "TargeLogisticsComplany"),
                TargeLogisticsComplanyCode = SqliteHelper.GetString(dataReader, "TargeLogisticsComplanyCode"),
                TargeCountry = SqliteHelper.GetString(dataReader, "TargeCountry"),
                SourceLogisticsServiceName = SqliteHelper.GetString(dataReader, "SourceLogisticsServiceName"),
                PacketId = SqliteHelper.GetString(dataReader, "PacketId"),
                ErrorMessage = SqliteHelper.GetString(dataReader, "ErrorMessage"),
                ForecasTime = SqliteHelper.GetValue<DateTime>(dataReader, "ForecasTime"),
                SeqId = SqliteHelper.GetValue<int>(dataReader, "SeqId"),
                LogisticsAccountId = SqliteHelper.GetValue<int>(dataReader, "LogisticsAccountId"),
                OrderId = SqliteHelper.GetString(dataReader, "OrderId"),
                ForecasStatus = (ForecasStatusEnum)(byte)SqliteHelper.GetValue<int>(dataReader, "ForecasStatus"),
                ShopId = SqliteHelper.GetValue<int>(dataReader, "ShopId", 0),
                Tracking = SqliteHelper.GetString(dataReader, "Tracking")
            };
        }
        /// <summary>
        /// Loads every row in the table, with no filter or order. It returns an empty list when the
        /// table is empty.
        /// </summary>
        public List<AliForecasRecord> GetList()
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand("select * from AliOrderForecasRecord", conn))
                    {
                        using (var dataReader = command.ExecuteReader())
                        {
                            List<AliForecasRecord> list = new List<AliForecasRecord>();                            
                            while (dataReader.Read())
                            {
                                var record = getForecas(dataReader);
                                list.Add(record);
                            }
                            return list;
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Inserts the record and returns the row id SQLite assigned to it. That id is the SeqId
        /// used by Delete. SeqId is not among the inserted columns.
        /// </summary>
        public int Save(AliForecasRecord record)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {

                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("insert into AliOrderForecasRecord(");
                    strSql.Append(" PacketId, OrderId, ShopId, Tracking, ForecasStatus, SourceLogisticsServiceName, TargeLogisticsComplany, TargeLogisticsComplanyCode,LogisticsAccountId, TargeCountry, ForecasTime, ErrorMessage");
                    strSql.Append(") values (");
                    strSql.Append(" @PacketId, @OrderId, @ShopId, @Tracking,@ForecasStatus, @SourceLogisticsServiceName, @TargeLogisticsComplany, @TargeLogisticsComplanyCode,@LogisticsAccountId, @TargeCountry, @ForecasTime, @ErrorMessage");
                    strSql.Append("); ");
                    // Runs in the same command and on the same connection, so last_insert_rowid()
                    // gives the id of the row just inserted. The FROM clause repeats that value
                    // once for every table row, and ExecuteScalar keeps only the first.
                    strSql.Append("select last_insert_rowid() from AliOrderForecasRecord;");

                    SQLiteParameter[] parameters = new SQLiteParameter[]{
					new SQLiteParameter("@PacketId", DbType.String){ Value =record.PacketId},
					new SQLiteParameter("@OrderId", DbType.String){ Value =record.OrderId},
					new SQLiteParameter("@ShopId", DbType.Int64){ Value =record.ShopId},
					new SQLiteParameter("@Tracking", DbType.String){ Value =record.Tracking},
					new SQLiteParameter("@ForecasStatus", DbType.Int64){ Value =(int)record.ForecasStatus},
					new SQLiteParameter("@SourceLogisticsServiceName", DbType.String){ Value =record.SourceLogisticsServiceName},
					new SQLiteParameter("@TargeLogisticsComplany", DbType.String){ Value =record.TargeLogisticsComplany},
					new SQLiteParameter("@TargeLogisticsComplanyCode", DbType.String){ Value =record.TargeLogisticsComplanyCode},
					new SQLiteParameter("@LogisticsAccountId"){ Value =record.LogisticsAccountId},
					new SQLiteParameter("@TargeCountry", DbType.String){ Value =record.TargeCountry},
					

					new SQLiteParameter("@ForecasTime", DbType.DateTime){ Value =record.ForecasTime},
					new SQLiteParameter("@ErrorMessage", DbType.String){ Value =record.ErrorMessage}
					};
                    using (SQLiteCommand command = new SQLiteCommand(strSql.ToString(), conn))
                    {
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddRange(parameters);
                        return Convert.ToInt32(command.ExecuteScalar());
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Counts the rows that match the packet and shop. It returns true if there are any, and
        /// false if the count is zero or the scalar result is null.
        /// </summary>
        public bool Exist(string packetId,int shopId)
        {
            try
            {
                string cmd = "select count(1) from AliOrderForecasRecord where PacketId=@PacketId and ShopId=@ShopId";
                var result = SqliteHelper.ExecuteScalar(DatabaseInfo.AliForecasRecordDB.ConnectionString, CommandType.Text, cmd,
                    new SQLiteParameter("@PacketId", DbType.String) { Value = packetId },
                    new SQLiteParameter("@ShopId", DbType.Int64) { Value = shopId });
                if (result == null)
                {
                    return false;
                }
                return Convert.ToInt32(result) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                throw;
            }
        }
        /// <summary>
        /// Rewrites the tracking, logistics, status, time and error fields of every row with the
        /// record's PacketId and ShopId. It returns true if at least one row changed. OrderId and
        /// TargeCountry are left untouched.
        /// </summary>
        public bool Update(AliForecasRecord record)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {

                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("update  AliOrderForecasRecord set ");
                    strSql.Append("  Tracking=@Tracking, SourceLogisticsServiceName=@SourceLogisticsServiceName, TargeLogisticsComplany=@TargeLogisticsComplany, TargeLogisticsComplanyCode=@TargeLogisticsComplanyCode,LogisticsAccountId=@LogisticsAccountId, ForecasStatus=@ForecasStatus, ForecasTime=@ForecasTime, ErrorMessage=@ErrorMessage where PacketId=@PacketId and ShopId=@ShopId");

                    SQLiteParameter[] parameters = new SQLiteParameter[]{
                        
					new SQLiteParameter("@PacketId", DbType.String){ Value =record.PacketId},

                    new SQLiteParameter("@ShopId", DbType.String){ Value =record.ShopId},
					new SQLiteParameter("@Tracking", DbType.String){ Value =record.Tracking},
					new SQLiteParameter("@SourceLogisticsServiceName", DbType.String){ Value =record.SourceLogisticsServiceName},

					new SQLiteParameter("@TargeLogisticsComplany", DbType.String){ Value =record.TargeLogisticsComplany},
					new SQLiteParameter("@TargeLogisticsComplanyCode", DbType.String){ Value =record.TargeLogisticsComplanyCode},
					new SQLiteParameter("@LogisticsAccountId"){ Value =record.LogisticsAccountId},

					new SQLiteParameter("@ForecasStatus", DbType.Int64){ Value =(int)record.ForecasStatus},

					new SQLiteParameter("@ForecasTime"){ Value =record.ForecasTime},
					new SQLiteParameter("@ErrorMessage", DbType.String){ Value =record.ErrorMessage}
					};
                    using (SQLiteCommand command = new SQLiteCommand(strSql.ToString(), conn))
                    {
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddRange(parameters);
                        var result = command.ExecuteNonQuery();
                        return result > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// A smaller version of Update that only sets the status, forecast time and error message
        /// on matching rows. The logistics and tracking fields keep their stored values.
        /// </summary>
        public bool UpdateResult(AliForecasRecord record)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.AliForecasRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {

                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("update  AliOrderForecasRecord set ");
                    strSql.Append("  ForecasStatus=@ForecasStatus, ForecasTime=@ForecasTime, ErrorMessage=@ErrorMessage where PacketId=@PacketId and ShopId=@ShopId");

                    SQLiteParameter[] parameters = new SQLiteParameter[]{  
					new SQLiteParameter("@PacketId", DbType.String){ Value =record.PacketId},
                    new SQLiteParameter("@ShopId", DbType.String){ Value =record.ShopId},					
					new SQLiteParameter("@ForecasStatus", DbType.Int64){ Value =(int)record.ForecasStatus},					
					new SQLiteParameter("@ForecasTime"){ Value =record.ForecasTime},
					new SQLiteParameter("@ErrorMessage", DbType.String){ Value =record.ErrorMessage}
					};
                    using (SQLiteCommand command = new SQLiteCommand(strSql.ToString(), conn))
                    {
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddRange(parameters);
                        var result = command.ExecuteNonQuery();
                        return result > 0;
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliForecasRecordDB.FilePath);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }
    }
}
