/*
 * Reads and saves category-scoped attribute mappings in the SQLite table AriseAttributeMapping.
 * Each public method validates its arguments, opens its own connection, and on failure passes the
 * message to StaticConfiguration.DatabaseShowMessage before rethrowing. Lookups go from a source
 * attribute name to a target id, from a target id to its source values, or from a name/value pair
 * to a JSON-encoded list of AriseProductProperty. SaveAttribute first reads the stored list
 * through the private helper on its own open connection, merges it with the incoming list, then
 * writes the result.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;

namespace JSON.GTA.Arise.DAL
{
    /// <summary>
    /// 读取并保存Arise属性
    /// </summary>
    public class MappingDAL : IMappingDAL
    {
        /// <summary>
        /// Runs AriseSchema.Ensure on every construction, so the mapping table exists before any
        /// method queries it.
        /// </summary>
        public MappingDAL()
        {
            AriseSchema.Ensure(DatabaseInfo.AriseMappingDB.ConnectionString, AriseSchema.MappingSql);
        }

        /// <summary>
        /// 读取指定类目下与原始属性名称映射的目标属性Id
        /// </summary>
        /// <param name="cateId">类目</param>
        /// <param name="sourceAttrName">原始属性名称</param>
        /// <returns></returns>
        public long ReadAttributeName(long cateId, string sourceAttrName)
        {
            // These checks sit outside the try, so argument errors reach the caller directly
            // without going through DatabaseShowMessage.
            if (cateId <= 0)
                throw new ArgumentOutOfRangeException("cateId");
            if (string.IsNullOrWhiteSpace(sourceAttrName))
                throw new ArgumentNullException("sourceAttrName");
            try
            {
                using (var connection = new SQLiteConnection(DatabaseInfo.AriseMappingDB.ConnectionString))
                {
                    connection.Open();
                    
                    // Matching uses the trimmed name. If several rows match, limit 1 returns only
                    // one of them, and no ordering is given.
                    using (var command = new SQLiteCommand("select TargetAttrId from AriseAttributeMapping where CateId = @CateId and SourceAttrName =@SourceAttrName limit 1", connection))
                    {
                        command.Parameters.AddWithValue("@CateId", cateId);
                        command.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                return SqliteHelper.GetInt64(reader, "TargetAttrId");
                            }
                        }
                    }

                    // 0 is returned when no row matched the category and name.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace after the
                // message is shown.
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// 查找指定类目下与目标属性映射的原始属性值（应用场景:查找指定类目下与品牌映射的原始属性值列表）
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="targetAttrId"></param>
        /// <returns></returns>
        public List<string> ReadAttributeName(long cateId, long targetAttrId)
        {
            try
            {
                // Unlike the other methods, validation here is inside the try, so argument
                // exceptions are also reported through DatabaseShowMessage before being rethrown.
                if (cateId <= 0)
                    throw new ArgumentOutOfRangeException("cateId");
                if (targetAttrId <= 0)
                    throw new ArgumentNullException("targetAttrId");

                var dest = new List<string>();
                using (var connection = new SQLiteConnection(DatabaseInfo.AriseMappingDB.ConnectionString))
                {
                    connection.Open();


                    // Collects SourceAttrValue from every row with this category and target id,
                    // newest UpdateTime first. UpdateTime is selected only for the ordering and is
                    // never read. No match yields an empty list.
                    using (var command = new SQLiteCommand("select SourceAttrValue,UpdateTime from AriseAttributeMapping where CateId = @CateId and TargetAttrId =@TargetAttrId ORDER BY UpdateTime desc; ", connection))
                    {
                        command.Parameters.AddWithValue("@CateId", cateId);
                        command.Parameters.AddWithValue("@TargetAttrId", targetAttrId);
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                dest.Add(SqliteHelper.GetString(reader, "SourceAttrValue"));
                            }
                        }
                    }
                    return dest.ToList();
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }
        /// <summary>
        /// 读取指定类目下与原始属性映射的目标属性
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="sourceAttrName"></param>
        /// <param name="sourceAttrValue"></param>
        /// <returns></returns>
        public List<AriseProductProperty> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue)
        {
            if (cateId <= 0)
                throw new ArgumentOutOfRangeException("cateId");
            if (string.IsNullOrWhiteSpace(sourceAttrName))
                throw new ArgumentNullException("sourceAttrName");
            if (string.IsNullOrWhiteSpace(sourceAttrValue))
                throw new ArgumentNullException("sourceAttrValue");
            try
            {
                using (var connection = new SQLiteConnection(DatabaseInfo.AriseMappingDB.ConnectionString))
                {
                    connection.Open();
                    // The helper reuses this open connection, and the using block closes it once
                    // the helper returns.
                    return GetAliProductProperty(cateId, sourceAttrName, sourceAttrValue, connection);
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }
        /// <summary>
        /// Does not open or close the connection it is given. It returns the deserialized list for
        /// the first matching row, and null when no row matches, when the stored JSON is empty or
        /// whitespace, or when deserialization throws, because that exception is swallowed.
        /// </summary>
        private static List<AriseProductProperty> GetAliProductProperty(long cateId, string sourceAttrName, string sourceAttrValue, SQLiteConnection connection)
        {
            using (var command = new SQLiteCommand("select TargetAttrValue from AriseAttributeMapping where CateId = @CateId and SourceAttrName =@SourceAttrName and SourceAttrValue =@SourceAttrValue limit 1", connection))
            {
                command.Parameters.AddWithValue("@CateId", cateId);
                command.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                command.Parameters.AddWithValue("@SourceAttrValue", sourceAttrValue.Trim());

                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        var json = SqliteHelper.GetString(reader, "TargetAttrValue");
                        if (!string.IsNullOrWhiteSpace(json))
                        {
                            try
                            {
                                return json.ToJsonData<List<AriseProductProperty>>();
                            }
                            catch
                            {
                            }
                        }
                        // An empty or unparseable TargetAttrValue is treated the same as a missing
                        // row.
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 保存指定类目下原始属性对目标属性的映射关系
        /// </summary>
        /// <param name="cateId"></param>
        /// <param name="sourceAttrName"></param>
        /// <param name="sourceAttrValue"></param>
        /// <param name="targetAttrId"></param>
        /// <param name="targetAttrValue"></param>
        public void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId, List<AriseProductProperty> targetAttrValue)
        {
            if (cateId <= 0)
                throw new ArgumentOutOfRangeException("cateId");
            if (string.IsNullOrWhiteSpace(sourceAttrName))
                throw new ArgumentNullException("sourceAttrName");
            if (string.IsNullOrWhiteSpace(sourceAttrValue))
                throw new ArgumentNullException("sourceAttrValue");

            try
            {
                using (var connection = new SQLiteConnection(DatabaseInfo.AriseMappingDB.ConnectionString))
                {
                    connection.Open();

                    //存在SKU映射规则 取出旧SKU映射规则
                    var oldAttrValue = GetAliProductProperty(cateId, sourceAttrName, sourceAttrValue, connection);
                    // Merging happens only when a stored list passes IsEmptyAndGreaterThanZero.
                    // Otherwise targetAttrValue is written as passed in.
                    if (oldAttrValue.IsEmptyAndGreaterThanZero())
                    {
                        //存在SKU映射规则
                        List<AriseProductProperty> newValue = new List<AriseProductProperty>();
                        // Incoming entries come first, then each stored entry whose AttrValue is
                        // not already present, compared by AttrValue alone. Example: stored [A,B],
                        // incoming [B,C] gives [B,C,A], with the incoming B kept. If the incoming
                        // list fails the check, the stored list is kept unchanged, so saving a
                        // null or empty list does not erase an existing mapping.
                        if (targetAttrValue.IsEmptyAndGreaterThanZero())
                        {
                            newValue.AddRange(targetAttrValue);
                            foreach (var tar in oldAttrValue)
                            {
                                if (newValue.FirstOrDefault(i => i.AttrValue == tar.AttrValue) == null)
                                {
                                   newValue.Add(tar);
                                }
                            }
                        }
                        else
                        {
                            newValue.AddRange(oldAttrValue);
                        }
                        targetAttrValue = newValue;
                    }
                    // The command starts with empty text, and CommandText is assigned after the
                    // parameters are added.
                    using (var command = new SQLiteCommand(@"", connection))
                    {
                        command.Parameters.AddWithValue("@CateId", cateId);
                        command.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                        command.Parameters.AddWithValue("@SourceAttrValue", sourceAttrValue.Trim());
                        command.Parameters.AddWithValue("@TargetAttrId", targetAttrId);
                        // UpdateTime is local DateTime.Now, and it is what the target-id lookup
                        // orders by.
                        command.Parameters.AddWithValue("@UpdateTime", DateTime.Now);
                        /*
                         同个类目下，同个源值映射源键对象，如果映射对象存在变化，则做动作：
                        1、删除掉旧的映射
                        2、插入新的映射
                         */
                        command.CommandText = "delete from AriseAttributeMapping where CateId=@CateId and SourceAttrValue=@SourceAttrValue and TargetAttrId!=@TargetAttrId; replace into AriseAttributeMapping (CateId,SourceAttrName,SourceAttrValue,TargetAttrId,TargetAttrValue,UpdateTime) values (@CateId,@SourceAttrName,@SourceAttrValue,@TargetAttrId,@TargetAttrValue,@UpdateTime)";
                        // The delete matches on CateId and SourceAttrValue only, not
                        // SourceAttrName, so any row for that value under a different TargetAttrId
                        // is removed whatever its name. Then replace into inserts the row, or
                        // overwrites one that collides with a unique key. A null or empty list is
                        // stored as an empty string, which GetAliProductProperty later reads back
                        // as null.
                        if (targetAttrValue != null && targetAttrValue.Count > 0)
                        {
                            command.Parameters.AddWithValue("@TargetAttrValue", targetAttrValue.ToJsonData());
                        }
                        else
                        {
                            command.Parameters.AddWithValue("@TargetAttrValue", string.Empty);
                        }

                        // Both statements run in this single call, and no explicit transaction
                        // wraps them.
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }
    }
}
