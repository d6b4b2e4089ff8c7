/*
 * Stores, deletes and pages through image records in the AliImage2 table of the shop's product
 * database. Write methods wait on the shared per-shop event from CommonDAL and release it in
 * finally. Reads take no lock. GetPageItems builds a WHERE clause from group, reference-count
 * filter and search text, counts the matching rows, then fetches one page sorted by the chosen
 * column. Rows are turned into AliImage2 objects by column position.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading;

namespace JSON.GTA.Ali.DAL
{
    public class ImageDAL : IImageDAL
    {
        /// <summary>
        /// Per-shop event from CommonDAL, set whenever CurrentShop is assigned a non-null shop; the
        /// write methods need it.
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
                if (value != null)
                    DBLock = CommonDAL.GetCurrentDBLock(value.Nickname);
            }
        }

        

        /// <summary>
        /// 删除全部图片
        /// </summary>
        public void DeleteImages()
        {
            // Removes every row of AliImage2 while holding the shop's write lock.
            DBLock.WaitOne();
            try
            {
                string deleteSql = "delete from AliImage2;";
                SqliteHelper.ExecuteNonQuery(CurrentShop.ProductConnectionString, CommandType.Text, deleteSql, null);
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                throw;
            }
            finally
            {
                DBLock.Set();
            }
        }

        /// <summary>
        /// 删除单个图片
        /// </summary>
        /// <param name="imageId">图片id</param>
        /// <returns></returns>
        public bool DeleteImage(long imageId)
        {
            // Ids of zero or below are rejected before the lock is taken.
            if (imageId <= 0)
                throw new ArgumentOutOfRangeException("imageId");

            DBLock.WaitOne();
            try
            {
                string sqlUpdate = string.Format("delete from AliImage2 where ImageId = {0};",imageId);
                // The result is true only when at least one row matched the id.
                return SqliteHelper.ExecuteNonQuery(CurrentShop.ProductConnectionString, CommandType.Text, sqlUpdate, null) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                throw;
            }
            finally
            {
                DBLock.Set();
            }
        }
        /// <summary>
        /// Deletes all images of one group and returns true if at least one row was removed; no
        /// range check is made on groupId.
        /// </summary>
        public bool DeleteImageByGroupId(long groupId)
        {
            DBLock.WaitOne();
            try
            {
                string sqlUpdate = string.Format("delete from AliImage2 where GroupId = {0};", groupId);
                return SqliteHelper.ExecuteNonQuery(CurrentShop.ProductConnectionString, CommandType.Text, sqlUpdate, null) > 0;
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                throw;
            }
            finally
            {
                DBLock.Set();
            }
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="images"></param>
        public void SaveImages(AliImage2[] images, ref long sort)
        {
            DBLock.WaitOne();
            using (SQLiteConnection conn = new SQLiteConnection(CurrentShop.ProductConnectionString))
            {
                using (SQLiteTransaction trans = conn.BeginLockedTransaction(DBLock))
                {
                    try
                    {
                        string insertSql = "insert into AliImage2(ImageId,DisplayName,Url,Height,Width,FileSize,ReferenceCount,GroupId,Sort) " +
                                      "values (@ImageId,@DisplayName,@Url,@Height,@Width,@FileSize,@ReferenceCount,@GroupId,@Sort)";
                        // Each image is inserted in the same transaction with its own parameter
                        // array.
                        foreach (AliImage2 imageItem in images)
                        {
                            // The sort counter is incremented before use, so with sort at 10 and
                            // three images the rows get 11, 12 and 13 and the caller's variable
                            // ends at 13.
                            SQLiteParameter[] parameters =
                            {
                            new SQLiteParameter("@ImageId", DbType.Int64){Value=imageItem.Id },
                            new SQLiteParameter("@DisplayName", DbType.String){Value=imageItem.DisplayName},
                             new SQLiteParameter("@Url", DbType.String){Value=imageItem.Url },
                             new SQLiteParameter("@Height", DbType.Int64){Value=imageItem.Height},
                             new SQLiteParameter("@Width", DbType.Int64){Value=imageItem.Width},
                             new SQLiteParameter("@FileSize", DbType.Int64){Value=imageItem.FileSize},
                             new SQLiteParameter("@ReferenceCount", DbType.Int64){Value=imageItem.ReferenceCount},
                             new SQLiteParameter("@GroupId", DbType.Int64){Value=imageItem.GroupId},
                             new SQLiteParameter("@Sort", DbType.Int64){Value=++sort},
                            };
                            //存入数据库
                            try
                            {
                                // An insert that throws is skipped and the loop goes on; the
                                // counter has already advanced for that image.
                                SqliteHelper.ExecuteNonQuery(trans, CommandType.Text, insertSql, parameters);
                            }
                            catch { }
                        }
                        // All inserts that did succeed commit together.
                        trans.Commit();//提交事务 
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                        throw ex;
                    }
                    finally
                    {
                        // The connection is closed before the event is set, so the next writer
                        // starts after this connection has closed.
                        conn.Close();
                        DBLock.Set();
                    }
                }
            }
        }

        public AliImage2[] GetPageItems(long? groupId, int currentPage, int pageSize, out int totalCount, string SortingWayName, string SerchText, HasReferenceImage filterReference)
        {
            try
            {
                bool hasSerch = !string.IsNullOrWhiteSpace(SerchText);
                // Filtering is active for any value except HasReferenceImage.NotFiltered.
                bool hasFilte = filterReference != HasReferenceImage.NotFiltered;
                string strWhere = string.Empty;
                StringBuilder strWhereBuilder = new StringBuilder();

                if (groupId.HasValue || hasSerch || hasFilte)
                {
                    strWhereBuilder.Append(" where ");
                    //分类选择
                    if (!hasSerch && groupId.HasValue)
                    {
                        strWhereBuilder.AppendFormat(" groupid = {0} and", groupId);
                    }
                    if (hasFilte)
                    {
                        // NotUse keeps images with ReferenceCount 0; any other active filter keeps
                        // images referenced at least once.
                        if (filterReference == HasReferenceImage.NotUse)
                            strWhereBuilder.Append(" ReferenceCount = 0 and");
                        else
                            strWhereBuilder.Append(" ReferenceCount > 0 and");
                    }
                    if (hasSerch)
                    {
                        //更改模糊查询
                        strWhereBuilder.AppendFormat(" DisplayName like '%{0}%' ", CommonDAL.ReplaceString(SerchText.Trim()));
                    }
                    // Each condition but the search ends with " and", so the last one leaves a
                    // trailing " and".
                    strWhere = strWhereBuilder.ToString();
                }

                // The trailing " and" is cut off, e.g. " where  groupid = 5 and" becomes " where
                // groupid = 5".
                if (!string.IsNullOrWhiteSpace(strWhere) && strWhere.Substring(strWhere.Length - 4) == " and")
                {
                    strWhere = strWhere.Substring(0, strWhere.Length - 4);
                }
                // The same WHERE clause drives the count, so totalCount matches the rows that can
                // be paged through.
                string strSqlCount = "select count() from aliimage2 " + strWhere;

                //获取集合总数
                totalCount = int.Parse(SqliteHelper.ExecuteScalar(CurrentShop.ProductConnectionString, CommandType.Text, strSqlCount, null).ToString());

                //限制选择的范围
                int offset = 0;
                string strSql = null;

                // The default sort uses the stored Sort column ascending; page 1 starts at offset
                // 0 and page 3 of size 20 starts at offset 40.
                if (SortingWayName == "默认排序")
                {
                    if (currentPage != 1)
                    {
                        offset = (currentPage - 1) * pageSize;
                    }
                    strSql = "select * from AliImage2 " + strWhere + " order by Sort asc limit " + pageSize + " Offset " + offset + " ";
                    return GetImagesByDataTable(SqliteHelper.ExecuteDataTable(CurrentShop.ProductConnectionString, CommandType.Text, strSql, null));
                }

                //图片根据条件查询
                string[] sortParas = SortingWayName.Split(new string[] { " - " }, StringSplitOptions.None);
                // Any other sort name must have the form "column - direction" split on " - ", so
                // sortParas[1] exists; the first part picks the column.
                string sort = GetSort(sortParas);
                string order;
                // Only "升序" gives ascending; every other direction text gives descending.
                if (sortParas[1] == "升序")
                {
                    order = "asc";
                }
                else
                {
                    order = "desc";
                }
                // Page 0 is treated as page 1 on this path, so its offset is 0.
                if (currentPage == 0)
                {
                    currentPage = 1;
                }
                if (currentPage != 1)
                {
                    offset = (currentPage - 1) * pageSize;
                }
                // Example: "图片大小 - 升序", page 2, size 50 sorts by FileSize asc with limit 50 Offset
                // 50.
                strSql = "select * from AliImage2 " + strWhere + " order by " + sort + " " + order + " limit " + pageSize + " Offset " + offset + " ";
                return GetImagesByDataTable(SqliteHelper.ExecuteDataTable(CurrentShop.ProductConnectionString, CommandType.Text, strSql, null));
            }
            catch (Exception ex)
            {
                StaticConfiguration.DatabaseShowMessage(ex.Message, CurrentShop.ProductConnectionString);
                throw;
            }
        }

        /// <summary>
        /// Maps the first part of the sort name to a column; an unknown name falls back to ImageId.
        /// </summary>
        private static string GetSort(string[] strs)
        {
            string sort;
            switch (strs[0])
            {
                case "序号":
                    sort = "ImageId";
                    break;
                case "图片名称":
                    sort = "DisplayName";
                    break;
                case "图片大小":
                    sort = "FileSize";
                    break;
                case "引用次数":
                    sort = "ReferenceCount";
                    break;
                default:
                    sort = "ImageId";
                    break;

            }
            return sort;
        }

        /// <summary>
        /// 转换DataTable格式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static AliImage2[] GetImagesByDataTable(DataTable data)
        {
            AliImage2 item = null;
            List<AliImage2> items = new List<AliImage2>();
            // An empty table gives an empty array.
            if (data.Rows.Count > 0)
            {
                foreach (DataRow dr in data.Rows)
                {
                    // Columns are read by index from select *, so they must follow the table's
                    // column order; if that order matches the insert list in SaveImages, index 7
                    // is GroupId and index 4 (Width) comes before index 3 (Height) in the
                    // constructor call.
                    item = new AliImage2(long.Parse(dr[0].ToString()), dr[1].ToString(), dr[2].ToString(), long.Parse(dr[7].ToString()),
                        int.Parse(dr[4].ToString()), int.Parse(dr[3].ToString()), int.Parse(dr[6].ToString()), long.Parse(dr[5].ToString()));
                    items.Add(item);
                }
            }
            return items.ToArray();
        }
    }
}
