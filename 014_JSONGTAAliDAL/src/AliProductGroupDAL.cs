/*
 * Stores a shop's Ali product group tree in the AliProductGroup table of its product database and
 * reads it back as a two-level tree. CurrentShop must be set first: it supplies the connection
 * string and, when non-null, the DBLock event that SaveAll waits on. SaveAll wipes the table and
 * rewrites the whole tree in one locked transaction, with InsertGroups walking it depth-first and
 * GenInsertParameters building each row's values. ReadAll rebuilds the top-level groups
 * (ParentGroupId 0) with their direct children. Errors on either path go to
 * StaticConfiguration.DatabaseShowMessage and are then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using Newtonsoft.Json;
using System.Data;
using System.Threading;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;

namespace JSON.GTA.Ali.DAL
{
    public class AliProductGroupDAL : IProductGroupDAL
    {
        /// <summary>
        /// Fetched from CommonDAL for the shop's Nickname whenever CurrentShop is set to a non-null
        /// shop. It stays null until then, and setting CurrentShop to null keeps the previous
        /// event.
        /// </summary>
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
        /// Returns the stored tree only two levels deep. Each row with ParentGroupId 0 becomes a
        /// top-level group, and rows whose ParentGroupId equals its GroupId become its children,
        /// which get null children of their own. Rows nested deeper, or whose parent is absent, are
        /// not returned, and no lock is taken for reading.
        /// </summary>
        public IList<AliProductGroup> ReadAll()
        {
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                conn.Open();
                try
                {
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "select GroupId,GroupName,ParentGroupId from AliProductGroup order by ParentGroupId,Sort"; //按父类、排序名称为先后进行排序
                        using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
                        {
                            List<AliProductGroup> groups = new List<AliProductGroup>();   //首先构建顶级分组
                            DataTable dt = new DataTable();
                            da.Fill(dt);  //不存在关联，直接用DataTable序列化构建
                            string filterStrFormat = "ParentGroupId = {0}";
                            // Each top-level row runs a second Select over the same DataTable for
                            // its children: rows (1,'A',0), (2,'B',0), (5,'C',1) give A with child
                            // C, and B with no children.
                            foreach (DataRow dr in dt.Select(string.Format(filterStrFormat, 0)))
                            {
                                long groupId = (long)dr["GroupId"];
                                string groupName = (string)dr["GroupName"];
                                List<AliProductGroup> childGroups;  //构建子分组
                                DataRow[] childRows = dt.Select(string.Format(filterStrFormat, groupId));
                                if (childRows.Length > 0)
                                {
                                    childGroups = new List<AliProductGroup>(childRows.Length);
                                    foreach (DataRow childRow in childRows)
                                    {
                                        childGroups.Add(new AliProductGroup((long)childRow["GroupId"], (string)childRow["GroupName"], null));
                                    }
                                }
                                else
                                {
                                    // Null rather than an empty list marks a leaf; InsertGroups
                                    // skips a null ChildGroups, so a tree read here can be passed
                                    // straight back to SaveAll.
                                    childGroups = null;
                                }
                                groups.Add(new AliProductGroup(groupId, groupName, childGroups));
                            }
                            return groups.ToArray();
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticConfiguration.DatabaseShowMessage(ex.Message, conn.ConnectionString);
                    throw;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// The DELETE and all inserts commit together, or roll back together when any step throws,
        /// and the exception is then rethrown. So this method returns true or throws, never false.
        /// DBLock must already be non-null, which means CurrentShop has been set.
        /// </summary>
        public bool SaveAll(IList<AliProductGroup> groups)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                using (SQLiteTransaction transaction = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        //清空本地数据
                        string sqlString = "DELETE FROM ALIPRODUCTGROUP";
                        using (SQLiteCommand command = new SQLiteCommand(sqlString, conn, transaction))
                        {
                            command.ExecuteNonQuery();
                        }
                        sqlString = "insert into AliProductGroup(GroupId,GroupName,ParentGroupId,Sort) values (@GroupId,@GroupName,@ParentGroupId,@Sort);";
                        // Top-level groups are inserted with parent id 0, the same value ReadAll
                        // filters on to find roots.
                        InsertGroups(groups, 0, transaction, sqlString);
                        transaction.Commit();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, conn.ConnectionString);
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
        /// <summary>
        /// Inserts the siblings in enumeration order, numbering Sort from 1, and recurses into each
        /// group's ChildGroups right after inserting it, so rows go in depth-first. For [A{X,Y}, B]
        /// the rows are A(parent 0, Sort 1), X(parent A.Id, Sort 1), Y(parent A.Id, Sort 2),
        /// B(parent 0, Sort 2). A null list inserts nothing, which ends the recursion at leaves.
        /// </summary>
        private static void InsertGroups(IEnumerable<AliProductGroup> groups
            , long parentId, SQLiteTransaction transaction, string sqlString)
        {
            if (groups != null)
            {
                int i = 1;
                foreach (var group in groups)
                {
                    using (SQLiteCommand command = new SQLiteCommand(sqlString, transaction.Connection, transaction))
                    {
                        command.Parameters.AddRange(GenInsertParameters(group, parentId, i));
                        command.ExecuteNonQuery();
                        ++i;
                    }
                    InsertGroups(group.ChildGroups, group.Id, transaction, sqlString);
                }
            }
        }
        /// <summary>
        /// Builds fresh parameters for each row, matching the insert statement's placeholders; sort
        /// is the 1-based sibling position passed in by InsertGroups.
        /// </summary>
        private static SQLiteParameter[] GenInsertParameters(AliProductGroup group, long parentId, int sort)
        {
            SQLiteParameter[] parameters = new SQLiteParameter[]
                                                                {
                                                                    new SQLiteParameter("@GroupId", DbType.Int64),
                                                                    new SQLiteParameter("@GroupName", DbType.String, 255),
                                                                    new SQLiteParameter("@ParentGroupId", DbType.Int64),
                                                                    new SQLiteParameter("@Sort", DbType.Int64)
                                                                };
            parameters[0].Value = group.Id;
            parameters[1].Value = group.Name;
            parameters[2].Value = parentId;
            parameters[3].Value = sort; //当前运营中心类目已经能够保证分组的顺序（TradeItemGroupbuildingInfo.order）
            return parameters;
        }
    }
}
