/*
 * Keeps one cached buyer-group data object per shop and mirrors the AliBuyerGroup table of that
 * shop's order database in an observable collection. The factory method builds an instance the
 * first time a shop is requested. The constructor loads every row plus the Ungrouped entry into
 * Datas. Save and Delete then write to the database first and update Datas only after the
 * statement has run without error. Every database call opens and closes its own connection.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Text;
using System.Threading;
using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 采购客户分类
    /// </summary>
    public class BuyerGroupDAL : IBuyerGroupDAL
    {
        #region 静态实例器
        /// <summary>
        /// Holds the instance cache keyed by shop; it is read and written only inside the delegate
        /// passed to Send in CreateInstance.
        /// </summary>
        private static readonly Dictionary<OnlineShop, IBuyerGroupDAL> _instances = new Dictionary<OnlineShop, IBuyerGroupDAL>();

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="currentShop"></param>
        private BuyerGroupDAL(OnlineShop currentShop)
        {
            if (currentShop == null)
                throw new ArgumentNullException("CurrentShop");
            CurrentShop = currentShop;
            // ReadAll runs here, so a failing query makes the constructor throw and CreateInstance
            // then caches nothing for that shop.
            Datas = new ObservableCollection<AliBuyerGroup>(ReadAll());
        }

        public OnlineShop CurrentShop { get; private set; }

        public ObservableCollection<AliBuyerGroup> Datas { get; private set; }

        /// <summary>
        /// 列出信息
        /// </summary>
        /// <returns></returns>
        private IList<AliBuyerGroup> ReadAll()
        {
            using (var conn = new SQLiteConnection(CurrentShop.OrderConnectionString))
            {
                conn.Open();
                try
                {
                    // The reader reads columns by position, so the order of the select list must
                    // match the indexes 0 to 4 used below.
                    using (var cmd = new SQLiteCommand("select GroupId,GroupName,GroupDesc,CountryCodes,IsAutoGroup from AliBuyerGroup", conn))
                    using (var reader = cmd.ExecuteReader())
                    {
                        List<AliBuyerGroup> result = new List<AliBuyerGroup>();
                        while (reader.Read())
                        {
                            var item = new AliBuyerGroup();
                            item.GroupId = reader.GetInt64(0);
                            item.GroupName = reader.GetString(1);
                            // GroupDesc and CountryCodes may be NULL and are then left at the
                            // entity's defaults.
                            if (!reader.IsDBNull(2))
                                item.GroupDesc = reader.GetString(2);
                            if (!reader.IsDBNull(3))
                            {
                                string countryCodes = reader.GetString(3);
                                // A stored value such as "US;GB" becomes the list ["US", "GB"]; an
                                // empty string yields a single empty entry.
                                item.ContainCountryCodes = countryCodes.Split(new char[] { ';' }).ToList();
                            }
                            // A NULL IsAutoGroup is read as true.
                            item.IsAutoGroup = reader.IsDBNull(4) ? true : reader.GetBoolean(4);
                            result.Add(item);
                        }
                        //添加未分组标签
                        result.Add(AliBuyerGroup.Ungrouped);
                        // The Ungrouped entry is added after all database rows, so it is always
                        // the last item and is never stored in the table.
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    // The error is reported together with the connection string and then thrown
                    // again to the caller.
                    StaticConfiguration.DatabaseShowMessage(ex.Message, conn.ConnectionString);
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="group"></param>
        /// <param name="groupName"></param>
        /// <param name="groupDesc"></param>
        public void Save(AliBuyerGroup group, string groupName, string groupDesc)
        {
            if (group == null)
                throw new ArgumentNullException("group");
            // A group name is required; a description that is null or whitespace is stored as
            // NULL.
            if (string.IsNullOrWhiteSpace(groupName))
                throw new ArgumentNullException("groupName");
            using (var conn = new SQLiteConnection(CurrentShop.OrderConnectionString))
            {
                conn.Open();
                try
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@GroupName", DbType.String, 64) { Value = groupName });
                        var param = new SQLiteParameter("@GroupDesc", DbType.String, 500);
                        if (string.IsNullOrWhiteSpace(groupDesc))
                            param.Value = DBNull.Value;
                        else
                            param.Value = groupDesc;
                        cmd.Parameters.Add(param);

                        //国家
                        SQLiteParameter countryParam = new SQLiteParameter("@CountryCodes", DbType.String, 500);
                        // The stored text is built from the Code of each entry in ContainCountries
                        // joined with ';', for example codes "US" and "GB" give "US;GB"; a null or
                        // empty list is stored as NULL.
                        if (group.ContainCountries != null && group.ContainCountries.Count > 0)
                        {
                            countryParam.Value = string.Join(";", group.ContainCountries.Select(t => t.Code).ToArray());
                        }
                        else
                        {
                            countryParam.Value = DBNull.Value;
                        }
                        cmd.Parameters.Add(countryParam);

                        cmd.Parameters.Add(new SQLiteParameter("@IsAutoGroup", group.IsAutoGroup));
                        // A positive GroupId means the row already has a key, so "replace into"
                        // overwrites that row; zero or a negative id takes the insert path and the
                        // database assigns the key.
                        if (group.GroupId > 0)
                        {
                            cmd.Parameters.Add(new SQLiteParameter("@GroupId", group.GroupId));
                            cmd.CommandText = "replace into AliBuyerGroup(GroupId,GroupName,GroupDesc,CountryCodes,IsAutoGroup) values (@GroupId,@GroupName,@GroupDesc,@CountryCodes,@IsAutoGroup);";
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            // Both statements run in one command, and last_insert_rowid() returns
                            // the id of the row just inserted, which ExecuteScalar hands back as a
                            // long.
                            cmd.CommandText = "insert into AliBuyerGroup(GroupName,GroupDesc,CountryCodes,IsAutoGroup) values (@GroupName,@GroupDesc,@CountryCodes,@IsAutoGroup); select last_insert_rowid() from AliBuyerGroup;";
                            var scalar = cmd.ExecuteScalar();
                            // The new key is written back to the caller's object, so a second Save
                            // of the same object takes the replace path.
                            group.GroupId = (long)scalar;
                        }
                        // Name and description on the object are set only after the write
                        // succeeds; the description keeps the string as passed even when
                        // whitespace was stored as NULL.
                        group.GroupName = groupName;
                        group.GroupDesc = groupDesc;
                        // Datas is updated through the ForThread helper after the database write.
                        Datas.InsertOrReplaceForThread<AliBuyerGroup>(group);
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, conn.ConnectionString);
                    throw ex;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="group"></param>
        public void Delete(AliBuyerGroup group)
        {
            // A group whose GroupId is not positive is never written, so there is nothing to
            // delete and the call returns without doing anything.
            if (group.GroupId > 0)
            {
                using (var conn = new SQLiteConnection(CurrentShop.OrderConnectionString))
                {
                    conn.Open();
                    try
                    {
                        //先确定是否能删除
                        using (var cmdSelect = new SQLiteCommand("select count(1) from ALI_BUYER_PERSONINFO where GroupId = " + group.GroupId, conn))
                        {
                            // The group may not be deleted while any row in ALI_BUYER_PERSONINFO
                            // still carries its GroupId; this exception is also reported and
                            // rethrown by the catch below.
                            long scalarValue = (long)cmdSelect.ExecuteScalar();
                            if (scalarValue > 0)
                                throw new Exception(RSDAL.ThereAreCurrentlyGroupedData_DeleteDataAfterRemove);
                        }

                        using (var cmd = new SQLiteCommand("delete from AliBuyerGroup where GroupId=" + group.GroupId, conn))
                        {
                            cmd.ExecuteNonQuery();
                            // The matching entry is removed from Datas by GroupId only after the
                            // delete statement has run.
                            Datas.RemoveForThread((item) => item.GroupId == group.GroupId);
                        }
                    }
                    catch (Exception ex)
                    {
                        StaticConfiguration.DatabaseShowMessage(ex.Message, conn.ConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
        }
        #endregion END
        #region 工厂方法
        public static IBuyerGroupDAL CreateInstance(OnlineShop currentShop)
        {
            // The cache lookup and creation run inside a delegate passed to the application's
            // SynchronizationContext Send, with the shop as state, and the instance the delegate
            // returns is the result.
            return AppContext.asyncOperation.SynchronizationContext.Send(shop =>
            {
                IBuyerGroupDAL instance;
                // A shop seen before gets its cached instance back, so all callers for one shop
                // share the same Datas collection.
                if (!_instances.TryGetValue(shop, out instance))
                {
                    instance = new BuyerGroupDAL(shop);
                    _instances[shop] = instance;
                }
                return instance;
            }, currentShop);
        }
        #endregion END

        
    }
}
