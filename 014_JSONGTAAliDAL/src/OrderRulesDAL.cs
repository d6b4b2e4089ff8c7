/*
 * Reads and writes order rules in the settings SQLite database, opening a fresh connection for
 * each call. A rule stores its condition as the text of a filter id and its product and tag lists
 * as JSON. Reading turns these back into a filter object taken from the caller's list and into
 * string lists, while saving does the reverse. An edit reuses the insert method, which first
 * deletes the old row inside the same transaction.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace JSON.GTA.Ali.DAL
{
    public class OrderRulesDAL : IOrderRulesDAL
    {
        /// <summary>
        /// 查询订单规则：按状态（All 为全部）和名称（包含）筛选，按优先级排列；规则的条件取自 Filters 中同 Id 的过滤器
        /// </summary>
        public AliOrderRules[] GetOrdertRuless(OrderRulesState state, string name, List<OrderFilter> Filters)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(DatabaseInfo.SettingDB.ConnectionString))
                {
                    connection.Open();
                    // A state of 0 or a null name switches that test off, so passing 0 and a blank
                    // name returns every rule; results come in ascending Priority.
                    using (SQLiteCommand command = new SQLiteCommand("select OrderRulesID,Name,State,Priority,ConditionsID,Products,Tags,Notes from OrderRules where (@State=0 or State=@State) and (@Name is null or Name like '%'||@Name||'%') order by Priority", connection))
                    {
                        command.Parameters.Add(new SQLiteParameter("@State", DbType.Int32) { Value = (int)state });
                        // Blank or whitespace-only names become DBNull, so no name filter applies;
                        // otherwise the trimmed name is matched anywhere, e.g. "  vip " becomes
                        // LIKE '%vip%'.
                        command.Parameters.Add(new SQLiteParameter("@Name", DbType.String) { Value = string.IsNullOrWhiteSpace(name) ? (object)DBNull.Value : name.Trim() });
                        var result = new List<AliOrderRules>();
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The stored condition id is text and is compared with each
                                // filter's Id.ToString(); with a null Filters list or no match the
                                // rule's OrderFilter is null. Where Products or Tags read as null,
                                // the literal "null" is parsed, which gives a null list.
                                var conditionsId = reader.GetString("ConditionsID");
                                result.Add(new AliOrderRules
                                {
                                    ID = reader.GetInt32("OrderRulesID"),
                                    Name = reader.GetString("Name"),
                                    State = (OrderRulesState)reader.GetInt32("State"),
                                    Priority = reader.GetInt32("Priority"),
                                    OrderFilter = Filters?.FirstOrDefault(f => f.Id.ToString() == conditionsId),
                                    Products = JsonConvert.DeserializeObject<List<string>>(reader.GetString("Products") ?? "null"),
                                    Tags = JsonConvert.DeserializeObject<List<string>>(reader.GetString("Tags") ?? "null"),
                                    Notes = reader.GetString("Notes")
                                });
                            }
                        }
                        return result.ToArray();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the failure with the database file path and then rethrows with the
                // original stack, so callers get the exception and never an empty array.
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.SettingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        public bool DeleteOrdertRuless(int id)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(DatabaseInfo.SettingDB.ConnectionString))
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand("Delete from OrderRules where OrderRulesID=@OrderRulesID", connection))
                    {
                        command.Parameters.Add(new SQLiteParameter("@OrderRulesID", DbType.Int32){Value = id});
                        // True only when a row with that id existed and was removed; an unknown id
                        // gives false rather than an error.
                        return command.ExecuteNonQuery() > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.SettingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// 新增
        /// </summary>
        public bool InsertOrdertRuless(AliOrderRules aliOrderRules)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(DatabaseInfo.SettingDB.ConnectionString))
                {
                    connection.Open();
                    // An edit is done as delete then insert in one transaction. If the insert
                    // fails, the old rule is kept. Ids of 0 or less count as new rules.
                    SQLiteTransaction transaction = connection.BeginTransaction();
                    // The insert below omits OrderRulesID, so an edited rule is stored under
                    // whatever id the table assigns, not the ID it had before.
                    if (aliOrderRules.ID > 0)
                    {
                        using (SQLiteCommand deleteCommand = new SQLiteCommand("Delete from OrderRules where OrderRulesID=@OrderRulesID", connection, transaction))
                        {
                            deleteCommand.Parameters.Add(new SQLiteParameter("@OrderRulesID", DbType.Int32){Value = aliOrderRules.ID});
                            deleteCommand.ExecuteNonQuery();
                        }
                    }
                    using (SQLiteCommand command = new SQLiteCommand("insert into OrderRules (Name,State,Priority,ConditionsID,Products,Tags,Notes) values(@Name,@State,@Priority,@ConditionsID,@Products,@Tags,@Notes);", connection, transaction))
                    {
                        // OrderFilter must be set because its Id is read for ConditionsID, and
                        // Name must be non-null for Trim; Products and Tags are written as JSON
                        // text, so a null list is stored as "null".
                        SQLiteParameter[] cmdParams =
                        {
                            new SQLiteParameter("@Name", DbType.String){Value = aliOrderRules.Name.Trim()},
                            new SQLiteParameter("@State", DbType.Int32){Value = aliOrderRules.State},
                            new SQLiteParameter("@Priority", DbType.Int32){Value = aliOrderRules.Priority},
                            new SQLiteParameter("@ConditionsID", DbType.String){Value = aliOrderRules.OrderFilter.Id.ToString()},
                            new SQLiteParameter("@Products", DbType.String){Value = JsonConvert.SerializeObject(aliOrderRules.Products)},
                            new SQLiteParameter("@Tags", DbType.String){Value = JsonConvert.SerializeObject(aliOrderRules.Tags)},
                            new SQLiteParameter("@Notes", DbType.String){Value = aliOrderRules.Notes},
                            new SQLiteParameter("@CreateTime", DbType.String){Value = DateTime.Now},
                        };
                        command.Parameters.AddRange(cmdParams);
                        // The commit covers both the delete and the insert, while the returned
                        // value reflects only whether the insert wrote a row.
                        bool inserted = command.ExecuteNonQuery() > 0;
                        transaction.Commit();
                        return inserted;
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.SettingDB.FilePath);
                throw;
            }
        }
    }
}
