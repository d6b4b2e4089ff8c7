/*
 * Stores and looks up mappings from source category and attribute names to target IDs and values
 * in the SQLite database at DatabaseInfo.AliMappingDB. Every public method opens its own
 * connection and runs parameterized SQL on AliCategoryMapping or AliAttributeMapping. On any
 * exception inside its try block, a method passes the message and database file path to
 * StaticConfiguration.DatabaseShowMessage, then rethrows. Text keys are trimmed before binding, so
 * lookups and saves agree on surrounding whitespace. Target attribute values are stored as an
 * XML-serialized List<AliProductProperty> encoded as Base64, and ReadAttributeValue and the
 * five-argument SaveAttribute both decode it through GetAliProductProperty.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Has no fields; every call works only from its arguments and the database.
    /// </summary>
    public class MappingDAL : IMappingDAL
    {
        /// <summary>
        /// Returns the TargetCateId mapped to the trimmed name, or 0 when no row matches.
        /// SaveCategory rejects IDs of 0 or less, so 0 never collides with a saved mapping.
        /// </summary>
        public long ReadCategory(string sourceCateName)
        {
            // The check sits outside the try, so argument errors reach the caller without
            // DatabaseShowMessage being called.
            if (string.IsNullOrWhiteSpace(sourceCateName)) { throw new ArgumentNullException("sourceCateName"); }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(@"select TargetCateId from AliCategoryMapping where SourceCateName = @SourceCateName limit 1", conn))
                    {
                        // SaveCategory also trims, so a lookup for "  Shoes " finds the row saved
                        // as "Shoes".
                        cmd.Parameters.AddWithValue("@SourceCateName", sourceCateName.Trim());
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read()) { return reader.GetInt64("TargetCateId", 0L); }
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                // A bare throw keeps the original stack trace after the message has been passed
                // on.
                throw;
            }
        }

        public void SaveCategory(string sourceCateName, long cateId)
        {
            if (string.IsNullOrWhiteSpace(sourceCateName)) { throw new ArgumentNullException("sourceCateName"); }
            if (cateId <= 0) { throw new ArgumentOutOfRangeException("categoryId"); }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    // replace into overwrites an existing row only when a uniqueness constraint on
                    // the table conflicts; otherwise it inserts, and ReadCategory's limit 1 then
                    // returns just one of the matching rows.
                    using (SQLiteCommand cmd = new SQLiteCommand(@"replace into AliCategoryMapping (SourceCateName,TargetCateId) values (@SourceCateName,@TargetCateId)", conn))
                    {
                        cmd.Parameters.AddWithValue("@SourceCateName", sourceCateName.Trim());
                        cmd.Parameters.AddWithValue("@TargetCateId", cateId);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// Lists every SourceAttrValue mapped to this category and target attribute, newest
        /// UpdateTime first, or an empty list when none match. Unlike the other methods, its
        /// argument checks are inside the try, so they also go through DatabaseShowMessage.
        /// </summary>
        public List<string> ReadAttributeName(long cateId, long targetAttrId)
        {
            try
            {
                if (cateId <= 0) { throw new ArgumentOutOfRangeException("cateId"); }
                if (targetAttrId <= 0) { throw new ArgumentNullException("targetAttrId"); }

                List<string> all = new List<string>();
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(@"select SourceAttrValue,UpdateTime from AliAttributeMapping where CateId = @CateId and TargetAttrId =@TargetAttrId ORDER BY UpdateTime desc; ", conn))
                    {
                        cmd.Parameters.AddWithValue("@CateId", cateId);
                        cmd.Parameters.AddWithValue("@TargetAttrId", targetAttrId);
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                all.Add(reader.GetString("SourceAttrValue"));
                            }
                        }
                    }
                }
                return all.ToList();
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// Overload keyed by source attribute name: returns the first matching TargetAttrId, or 0
        /// when none. The query has no ORDER BY, so when several rows share the name, SQLite
        /// chooses which one is returned.
        /// </summary>
        public long ReadAttributeName(long cateId, string sourceAttrName)
        {
            if (cateId <= 0) { throw new ArgumentOutOfRangeException("cateId"); }
            if (string.IsNullOrWhiteSpace(sourceAttrName)) { throw new ArgumentNullException("sourceAttrName"); }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(@"select TargetAttrId from AliAttributeMapping where CateId = @CateId and SourceAttrName =@SourceAttrName limit 1", conn))
                    {
                        cmd.Parameters.AddWithValue("@CateId", cateId);
                        cmd.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read()) { return reader.GetInt64("TargetAttrId", 0L); }
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// Opens a connection and delegates to GetAliProductProperty, whose result is null both
        /// when nothing is mapped and when the stored data can't be decoded.
        /// </summary>
        public List<AliProductProperty> ReadAttributeValue(long cateId, string sourceAttrName, string sourceAttrValue)
        {
            if (cateId <= 0) { throw new ArgumentOutOfRangeException("cateId"); }
            if (string.IsNullOrWhiteSpace(sourceAttrName)) { throw new ArgumentNullException("sourceAttrName"); }
            if (string.IsNullOrWhiteSpace(sourceAttrValue)) { throw new ArgumentNullException("sourceAttrValue"); }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    return GetAliProductProperty(cateId, sourceAttrName, sourceAttrValue, conn);
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// Takes an already open connection so SaveAttribute can do its read-before-write on the
        /// same connection. Returns null when no row matches, when TargetAttrValue is blank, or
        /// when Base64 decoding or XML deserialization throws, because the empty catch swallows
        /// those errors.
        /// </summary>
        private static List<AliProductProperty> GetAliProductProperty(long cateId, string sourceAttrName, string sourceAttrValue, SQLiteConnection connection)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(@"select TargetAttrValue from AliAttributeMapping where CateId = @CateId and SourceAttrName =@SourceAttrName and SourceAttrValue =@SourceAttrValue limit 1", connection))
            {
                cmd.Parameters.AddWithValue("@CateId", cateId);
                cmd.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                cmd.Parameters.AddWithValue("@SourceAttrValue", sourceAttrValue.Trim());
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        string base64Value = reader.GetString("TargetAttrValue");
                        if (!string.IsNullOrWhiteSpace(base64Value))
                        {
                            try
                            {
                                // Reverses SaveAttribute's encoding: Base64 text becomes bytes,
                                // and those bytes are XML-deserialized back into the list.
                                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64Value)))
                                {
                                    return Utilities.SerializeHelper.Deserialize<List<AliProductProperty>>(ms, Utilities.SerializeType.Xml);
                                }
                            }
                            catch
                            {
                            }
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Upserts one attribute mapping with its target values, merging them with the values
        /// already stored for the same category, source name and source value.
        /// </summary>
        public void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId, List<AliProductProperty> targetAttrValue)
        {
            if (cateId <= 0) { throw new ArgumentOutOfRangeException("cateId"); }
            if (string.IsNullOrWhiteSpace(sourceAttrName)) { throw new ArgumentNullException("sourceAttrName"); }
            if (string.IsNullOrWhiteSpace(sourceAttrValue)) { throw new ArgumentNullException("sourceAttrValue"); }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    // 保存之前先读取现有的值
                    var exist = GetAliProductProperty(cateId, sourceAttrName, sourceAttrValue, conn);
                    // When exist passes IsEmptyAndGreaterThanZero, the incoming and stored lists
                    // are combined before anything is written.
                    if (exist.IsEmptyAndGreaterThanZero())
                    {
                        // 如果存在现有的值，则将新值和老值一起保存

                        List<AliProductProperty> all = new List<AliProductProperty>();
                        // New values go first and take priority; a stored item is appended only if
                        // no item already in the list has the same AttrValue. Example: new [A, B]
                        // and stored [B, C] give [A, B, C], with B taken from the new list. If
                        // targetAttrValue fails the check, the stored list is written back
                        // unchanged.
                        if (targetAttrValue.IsEmptyAndGreaterThanZero())
                        {
                            all.AddRange(targetAttrValue);
                            foreach (var item in exist)
                            {
                                var result = all.FirstOrDefault(i => i.AttrValue == item.AttrValue);
                                if (result == null)
                                {
                                    all.Add(item);
                                }
                            }
                        }
                        else
                        {
                            all.AddRange(exist);
                        }
                        targetAttrValue = all;
                    }

                    // The SQL is assigned below; the parameters bound here serve both of its
                    // statements.
                    using (SQLiteCommand cmd = new SQLiteCommand(@"", conn))
                    {
                        cmd.Parameters.AddWithValue("@CateId", cateId);
                        cmd.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                        cmd.Parameters.AddWithValue("@SourceAttrValue", sourceAttrValue.Trim());
                        cmd.Parameters.AddWithValue("@TargetAttrId", targetAttrId);
                        cmd.Parameters.AddWithValue("@UpdateTime", DateTime.Now);

                        // Both statements run in one command. The delete drops rows for this
                        // category and source value that point at a different TargetAttrId,
                        // matching on SourceAttrValue only and not on SourceAttrName; the replace
                        // then writes the row with this call's values.
                        cmd.CommandText = @"delete from AliAttributeMapping where CateId=@CateId and SourceAttrValue=@SourceAttrValue and TargetAttrId!=@TargetAttrId; replace into AliAttributeMapping (CateId,SourceAttrName,SourceAttrValue,TargetAttrId,TargetAttrValue,UpdateTime) values (@CateId,@SourceAttrName,@SourceAttrValue,@TargetAttrId,@TargetAttrValue,@UpdateTime)";
                        // A null or empty list is stored as an empty string, which
                        // GetAliProductProperty reads back as null.
                        if (targetAttrValue != null && targetAttrValue.Count > 0)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                Utilities.SerializeHelper.Serialize(targetAttrValue, ms, Utilities.SerializeType.Xml);
                                cmd.Parameters.AddWithValue("@TargetAttrValue", Convert.ToBase64String(ms.ToArray()));
                            }
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@TargetAttrValue", string.Empty);
                        }

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, DatabaseInfo.AliMappingDB.FilePath);
                throw;
            }
        }

        /// <summary>
        /// Records a mapping to a target attribute ID without target values. If the row already
        /// exists, only its UpdateTime changes.
        /// </summary>
        public void SaveAttribute(long cateId, string sourceAttrName, string sourceAttrValue, long targetAttrId)
        {
            if (cateId <= 0) { throw new ArgumentOutOfRangeException("cateId"); }
            if (string.IsNullOrWhiteSpace(sourceAttrName)) { throw new ArgumentNullException("sourceAttrName"); }
            if (string.IsNullOrWhiteSpace(sourceAttrValue)) { throw new ArgumentNullException("sourceAttrValue"); }

            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(DatabaseInfo.AliMappingDB.ConnectionString))
                {
                    conn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(@"", conn))
                    {
                        // Parameters are bound once and reused by each SQL text assigned to
                        // CommandText below.
                        cmd.Parameters.AddWithValue("@CateId", cateId);
                        cmd.Parameters.AddWithValue("@SourceAttrName", sourceAttrName.Trim());
                        cmd.Parameters.AddWithValue("@SourceAttrValue", sourceAttrValue.Trim());
                        cmd.Parameters.AddWithValue("@TargetAttrId", targetAttrId);
                        cmd.Parameters.AddWithValue("@UpdateTime", DateTime.Now);
                        cmd.Parameters.AddWithValue("@TargetAttrValue", string.Empty);

                        // The delete runs first, so any row the count then sees for this name and
                        // value already carries this TargetAttrId. ExecuteScalar returns the first
                        // column of the first row, which is the count from the select.
                        cmd.CommandText = @"delete from AliAttributeMapping where CateId=@CateId and SourceAttrValue=@SourceAttrValue and TargetAttrId!=@TargetAttrId; select Count(0) from AliAttributeMapping where CateId=@CateId and SourceAttrName=@SourceAttrName and SourceAttrValue=@SourceAttrValue;";
                        // SQLite returns Count(0) as a 64-bit integer, which is why the result is
                        // cast to long.
                        if (((long)cmd.ExecuteScalar()) > 0)
                        {
                            // The existing row keeps its TargetAttrValue. Refreshing UpdateTime
                            // moves the row up in the newest-first list from
                            // ReadAttributeName(long, long).
                            cmd.CommandText = @"update AliAttributeMapping set UpdateTime=@UpdateTime where CateId=@CateId and SourceAttrName=@SourceAttrName and SourceAttrValue=@SourceAttrValue;";
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            // New rows get the empty TargetAttrValue bound above, so
                            // ReadAttributeValue returns null for them until the five-argument
                            // SaveAttribute stores values.
                            cmd.CommandText = @"insert into AliAttributeMapping (CateId,SourceAttrName,SourceAttrValue,TargetAttrId,TargetAttrValue,UpdateTime) values (@CateId,@SourceAttrName,@SourceAttrValue,@TargetAttrId,@TargetAttrValue,@UpdateTime);";
                            cmd.ExecuteNonQuery();
                        }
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
