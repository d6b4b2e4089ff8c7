/*
 * Keeps archived orders in per-year SQLite files under an "Archive" folder, each year split into a
 * record file with searchable summary columns and an order file holding the whole order as JSON
 * text. Every public operation first calls Create to get a file path, which makes the file and its
 * table on first use, and then opens a fresh connection for each step. SaveOrder writes the
 * summary row first and the JSON row second, and deletes the summary row again when the second
 * insert fails. Migration writes only the summary row. Orders whose start year is at most one
 * below the current year go to the year 0 file, older ones to a file named after their own year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Holds no instance fields, so every call works only through the files on disk, and the shared
    /// instance below can serve any caller.
    /// </summary>
    public class ArchiveDAL : IArchiveDAL
    {
        /// <summary>
        /// Created once when the type is first used; Current always returns this same object.
        /// </summary>
        private static readonly ArchiveDAL _current = new ArchiveDAL();
        public static ArchiveDAL Current
        {
            get { return _current; }
        }

        #region Tables

        /// <summary>
        /// OrderId alone is the primary key, so inserting an OrderId that is already in the file
        /// fails even when the ShopId differs. ChildIds holds a merged order's child ids as
        /// comma-joined text, which the searches below match with LIKE.
        /// </summary>
        private string CreateArchiveTable()
        {
            var sb = new StringBuilder();
            sb.AppendLine("create table [AliOrderArchiveRecord](");
            sb.AppendLine("\t[OrderId] integer NOT NULL PRIMARY KEY, ");
            sb.AppendLine("\t[ShopId] INTEGER NOT NULL, ");
            sb.AppendLine("\t[MergeFlag] boolean,");
            sb.AppendLine("\t[ChildIds] text, ");
            sb.AppendLine("\t[CountryCode] varchar(50),");
            sb.AppendLine("\t[BuyerPersonName] varchar(200),");
            sb.AppendLine("\t[CreateTime] datetime not null,");
            sb.AppendLine("\t[PayAmount] DOUBLE,");
            sb.AppendLine("\t[CurrencyCode] varchar(10),");
            sb.AppendLine("  [OrderBeginDate] DATETIME, ");
            sb.AppendLine("  [OrderPayTime] DATETIME, ");
            sb.AppendLine("\t[IsFile] boolean,");
            sb.AppendLine("\t[TrackingNumber] VARCHAR(100),");
            sb.AppendLine("\t[Extend1] VARCHAR(100),");
            sb.AppendLine("\t[Extend2] VARCHAR(100),");
            sb.AppendLine("\t[Extend3] VARCHAR(100),");
            sb.AppendLine("\t[Extend4] VARCHAR(100),");
            sb.AppendLine("\t[Extend5] VARCHAR(100)");
            sb.AppendLine(");");
            return sb.ToString();
        }
        /// <summary>
        /// One row per order, with the serialized order in OrderInfo. OrderId is chosen the same
        /// way as in the record table, so the two tables of one year share their keys.
        /// </summary>
        private string CreateOrderTable()
        {
            var sb = new StringBuilder();
            sb.AppendLine("create table [AliOrderArchive](");
            sb.AppendLine("\t[OrderId] integer NOT NULL PRIMARY KEY,");
            sb.AppendLine("\t[ShopId] INTEGER NOT NULL, ");
            sb.AppendLine("\t[OrderInfo] text");
            sb.AppendLine(");");
            return sb.ToString();
        }

        /// <summary>
        /// Creates the folder when it is missing, so every caller can build file paths under it
        /// without checking first.
        /// </summary>
        public string GetArchivePath()
        {
            var path = Path.Combine(OnlineShop.GetPlatformPath(ShopType.Ali), "Archive");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Lists the archive files that follow the "{year}-{type}.db" pattern. For example
        /// "2015-Order.db" splits into "2015" and "Order.db", giving year 2015 and type Order. A
        /// name with more or fewer than one '-', a year that is not a number or a type that is not
        /// an ArchiveDbType name is skipped.
        /// </summary>
        public List<ArchiveDBInfo> GetAllArchiveTable()
        {
            var list = new List<ArchiveDBInfo>();
           
            var folder = new DirectoryInfo(GetArchivePath());
            foreach (FileInfo file in folder.GetFiles("*.db"))
            {
                var name = file.Name.Split('-');
                int year;
                if (name.Length != 2 || !int.TryParse(name[0], out year))
                {
                    continue;
                }
                ArchiveDbType type;
                if (!Enum.TryParse(name[1] ?. Replace(".db", ""), out type))
                {
                    continue;
                }
                // Year 0, the file for recent orders, is always listed. Any other year is listed
                // only from 2011 up to the year before the current one, so a file named after the
                // current year or a later one is left out.
                if (year != 0)
                {
                    if (year <= 2010){continue;}
                    if (year >=DateTime.Now.Year) { continue;}
                }
                list.Add(new ArchiveDBInfo(year, file.FullName, type));
            }
            return list;
        }

        /// <summary>
        /// Returns the path of "{year}-{type}.db", creating the file when it does not exist yet and
        /// its table when the file holds no table yet. A file that already has a table is never
        /// changed, so a change to a table script reaches new files only.
        /// </summary>
        protected virtual string Create(int year, ArchiveDbType tableName, string tableScript)
        {
            // With year 2016 and OrderArchiveRecord the name is "2016-OrderArchiveRecord.db"; with
            // year 0 it is "0-OrderArchiveRecord.db".
            var path = Path.Combine(GetArchivePath(), string.Format("{0}-{1}.db", year, tableName));
            if (!File.Exists(path))
            {
                // auto_vacuum is set while the new file has no tables, because SQLite only applies
                // that setting to an empty database; later deletes then shrink the file.
                SQLiteConnection.CreateFile(path);
                using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(path, string.Empty, false)))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand("PRAGMA auto_vacuum = 1;", conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(path, string.Empty, false)))
            {
                conn.Open();
                // Any table at all counts, so a file that already has its table returns here
                // without running the script again.
                using (var check = new SQLiteCommand("select count(*) from sqlite_master where type='table'", conn))
                {
                    if (Convert.ToInt32(check.ExecuteScalar()) > 0)
                    {
                        return path;
                    }
                }
                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        using (var cmd = new SQLiteCommand(tableScript, conn))
                        {
                            cmd.Transaction = trans;
                            cmd.ExecuteNonQuery();
                        }
                        trans.Commit();
                    }
                    catch
                    {
                        // A failed table script is rolled back and not rethrown. The empty
                        // file stays on disk and its path is still returned, so later calls
                        // find no table and run the script again.
                        trans.Rollback();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return path;
        }
        #endregion

        #region 读取

        /// <summary>
        /// 查询归档订单
        /// </summary>
        public List<ArchiveOrderInfo> QueryArchiveOrders(AliOrderArchiveSeach searchModel, int index, int pageSize,out int total)
        {
            // Reads the file for searchModel.Year, creating an empty one if that year has none, so
            // an unknown year yields zero rows rather than an error.
            var dbPath = Create(searchModel.Year, ArchiveDbType.OrderArchiveRecord, CreateArchiveTable());
            var ds = new List<ArchiveOrderInfo>();
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                // One command runs both the count and the page query, so each parameter added
                // while the filter is built serves both statements.
                using (var cmd = new SQLiteCommand("select count(1) from AliOrderArchiveRecord ", conn))
                {
                    //生成where条件
                    var where = new StringBuilder(" where 0=0 ");
                    if (searchModel.ShopIds.IsEmptyAndGreaterThanZero())
                    {
                        where.AppendFormat(" and ShopId in({0}) ", string.Join(",", searchModel.ShopIds));
                    }
                    // Matches an order either by its own OrderId or through the ChildIds text of a
                    // merged row. With ids 5 and 7 the filter reads " and (OrderId in(5,7) or (
                    // ChildIds like '%5%'  or  ChildIds like '%7%' )) ".
                    if (searchModel.OrderIds.IsEmptyAndGreaterThanZero())
                    {
                        where.AppendFormat(" and (OrderId in({0})", string.Join(",", searchModel.OrderIds));
                        where.Append(" or (");
                        for (var i = 0; i < searchModel.OrderIds.Length; i++)
                        {
                            where.Append($" ChildIds like '%{searchModel.OrderIds[i]}%' ");
                            if (i + 1 != searchModel.OrderIds.Length)
                                where.Append(" or ");
                        }
                        where.Append(" )) ");
                    }
                    if (!string.IsNullOrWhiteSpace(searchModel.CountryCode))
                    {
                        where.AppendFormat(" and CountryCode=@countryCode");
                        cmd.Parameters.Add(new SQLiteParameter("@countryCode", searchModel.CountryCode));
                    }
                    if (!string.IsNullOrWhiteSpace(searchModel.BuyerName))
                    {
                        where.Append(" and BuyerPersonName like @buyerName");
                        cmd.Parameters.Add(new SQLiteParameter("@buyerName", "%" + searchModel.BuyerName + "%"));
                    }
                    if (!string.IsNullOrWhiteSpace(searchModel.TrackingNumber))
                    {
                        where.Append(" and TrackingNumber like @TrackingNumber");
                        cmd.Parameters.Add(new SQLiteParameter("@TrackingNumber", "%" + searchModel.TrackingNumber + "%"));
                    }
                    // SelectedTypeTime 5 filters on OrderBeginDate and 6 on OrderPayTime; with any
                    // other value the begin and end dates add no filter at all.
                    if (!string.IsNullOrWhiteSpace(searchModel.BeginDate))
                    {
                        if (searchModel.SelectedTypeTime == 5)
                        {
                            where.Append(" and OrderBeginDate >= @BeginDate");
                            cmd.Parameters.Add(new SQLiteParameter("@BeginDate", searchModel.BeginDate.ToDateTime()));
                        }
                        else if (searchModel.SelectedTypeTime == 6)
                        {
                            where.Append(" and OrderPayTime >= @BeginDate");
                            cmd.Parameters.Add(new SQLiteParameter("@BeginDate", searchModel.BeginDate.ToDateTime()));
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(searchModel.EndDate))
                    {
                        if (searchModel.SelectedTypeTime == 5)
                        {
                            where.Append(" and OrderBeginDate <= @EndDate");
                            cmd.Parameters.Add(new SQLiteParameter("@EndDate", searchModel.EndDate.ToDateTime()));
                        }
                        else if (searchModel.SelectedTypeTime == 6)
                        {
                            where.Append(" and OrderPayTime <= @EndDate");
                            cmd.Parameters.Add(new SQLiteParameter("@EndDate", searchModel.EndDate.ToDateTime()));
                        }
                    }
                    // The count covers every matching row before paging, so total can be larger
                    // than the number of rows returned.
                    cmd.CommandText += where.ToString();
                    total = Convert.ToInt32(cmd.ExecuteScalar());
                    // index is 1-based: index 3 with pageSize 20 gives "limit 40,20", that is rows
                    // 41 to 60, newest OrderBeginDate first.
                    cmd.CommandText = $"select * from AliOrderArchiveRecord {where} order by OrderBeginDate desc limit {index*pageSize-pageSize},{pageSize}";
                    using (SQLiteDataReader reader = cmd.ExecuteReader())//执行SQL语句并返回结果
                    {
                        while (reader.Read())//循环读取查询结果
                        {
                            // Each row is tagged with the searched year so callers can pass it
                            // back to the delete and load methods, which need the same file.
                            var model = SetOrderArchiveEntity(searchModel.Year, reader);
                            ds.Add(model);
                        }
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Reads at most 1000 rows from the year 0 file whose OrderBeginDate lies before January 1
        /// of the previous year, which are rows the year rule in SaveOrder would now send to a file
        /// of their own year.
        /// </summary>
        public List<ArchiveOrderInfo> QueryArchiveOrder()
        {
            var dbPath = Create(0, ArchiveDbType.OrderArchiveRecord, CreateArchiveTable());
            var ds = new List<ArchiveOrderInfo>();
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(conn))
                {
                    // If the current year is Y, the cutoff text is "{Y-1}-01-01", compared against
                    // the stored OrderBeginDate.
                    cmd.CommandText = $"select * from AliOrderArchiveRecord where OrderBeginDate<'{DateTime.Now.AddYears(-1).Year}-01-01' limit 0,1000";
                    using (SQLiteDataReader reader = cmd.ExecuteReader())//执行SQL语句并返回结果
                    {
                        while (reader.Read())//循环读取查询结果
                        {
                            var model = SetOrderArchiveEntity(0, reader);
                            ds.Add(model);
                        }
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Builds one ArchiveOrderInfo from the current reader row, using the year the caller
        /// passes rather than anything stored in the row.
        /// </summary>
        private ArchiveOrderInfo SetOrderArchiveEntity(int year, SQLiteDataReader reader)
        {
            var entity = new ArchiveOrderInfo();
            entity.Year = year;
            entity.OrderId = reader.GetValue<long>("OrderId", 0);
            entity.MergeFlag = reader.GetValue<bool>("MergeFlag", false);
            var shopId = reader.GetValue<int>("ShopId", 0);
            // A ShopId of 0 or less skips the lookup; a ShopId with no match in
            // AppContext.AssociatedShops leaves CurrentShop null through FirstOrDefault.
            if (shopId > 0)
            {
                entity.CurrentShop = AppContext.AssociatedShops.FirstOrDefault(s => s.ShopId == shopId);
            }
            entity.CountryCode = reader.GetString("CountryCode");
            entity.PayAmount = reader.GetValue<double>("PayAmount", 0);
            entity.CurrencyCode = reader.GetString("CurrencyCode");
            entity.OrderBeginDate = reader.GetValue<DateTime>("OrderBeginDate", default(DateTime));
            entity.OrderPayTime = reader.GetValue<DateTime>("OrderPayTime", default(DateTime));
            entity.TrackingNumber = reader.GetString("TrackingNumber");
            entity.BuyerName = reader.GetString("BuyerPersonName");
            entity.IsFile = reader.GetValue<bool>("IsFile", false);
            // DateTime.Now is passed as the fallback argument for CreateTime, unlike the other
            // dates, which pass default(DateTime).
            entity.CreateTime = reader.GetValue<DateTime>("CreateTime",DateTime.Now);
            var childrenIds = reader.GetString("ChildIds");
            // An empty ChildIds string leaves ChildIds as the entity sets it; otherwise "11,12"
            // becomes the list 11, 12, and any part that does not convert is passed through
            // ToInt64 with fallback 0.
            if (!string.IsNullOrEmpty(childrenIds))
            {
                entity.ChildIds = new List<long>();
                foreach (string id in childrenIds.Split(','))
                {
                    entity.ChildIds.Add(id.ToInt64(0L));
                }
            }
            return entity;
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除归档订单记录
        /// </summary>
        public bool DeleteArchiveOrderRecord(int year, long orderId, int shopId)
        {
            var dbPath = Create(year, ArchiveDbType.OrderArchiveRecord, CreateArchiveTable());
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(conn))
                {
                    cmd.CommandText = $"delete from AliOrderArchiveRecord where OrderId={orderId} and ShopId={shopId}";
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
        }

        /// <summary>
        /// 删除归档订单
        /// </summary>
        public bool DeleteArchiveOrder(int year, long orderId, int shopId)
        {
            var dbPath = Create(year, ArchiveDbType.Order, CreateOrderTable());
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(conn))
                {
                    cmd.CommandText = $"delete from AliOrderArchive where OrderId={orderId} and ShopId={shopId}";
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
        }
        #endregion

        #region 订单
        /// <summary>
        /// 按订单主键，店铺获取订单
        /// </summary>
        public AliOrderTemp GetOrderById(int year,int shopId,long orderId)
        {
            var dbPath = Create(year, ArchiveDbType.Order, CreateOrderTable());
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand($"select OrderInfo from AliOrderArchive where OrderId={orderId} and ShopId={shopId}",conn) )
                {
                   return !string.IsNullOrWhiteSpace(cmd.ExecuteScalar()?.ToString()) ? JsonConvert.DeserializeObject<AliOrderTemp>(cmd.ExecuteScalar()?.ToString()) : null;
                }
            }
        }

        #region 数据库归档
        /// <summary>
        /// 归档迁移
        /// </summary>
        public bool Migration(AliOrder aliOrder, OnlineShop shop)
        {
            var year = aliOrder.OrderBeginDate.Year;

            // With current year Y, an order from Y or Y-1 goes to year 0 and one from Y-3 to the
            // Y-3 file; a start year above Y also gives a difference of at most 1 and lands in
            // year 0.
            if (DateTime.Now.Year - year <= 1)
            {
                year = 0;
            }
            var dbPath = Create(year, ArchiveDbType.OrderArchiveRecord, CreateArchiveTable());
            var item = new ArchiveOrderInfo
            {
                BuyerName = string.Join(" ", aliOrder.BuyerInfo.FirstName, aliOrder.BuyerInfo.LastName),
                CountryCode = aliOrder.CountryCode,
                TrackingNumber = aliOrder.OrderPacketInfoList?.FirstOrDefault()?.TrackingNumber,
                PayAmount = aliOrder.PayAmount,
                OrderId = aliOrder.MergeFlag ? aliOrder.ChildOrderIds.First() : aliOrder.OrderID,
                OrderPayTime = aliOrder.OrderPayTime,
                CurrencyCode = aliOrder.CurrencyCode,
                CurrentShop = shop,
                IsFile = true,
                OrderBeginDate = aliOrder.OrderBeginDate,
                MergeFlag = aliOrder.MergeFlag,
            };
            if (aliOrder.MergeFlag)
            {
                item.ChildIds = aliOrder.ChildOrderIds.ToList();
            }
            
            // existOrder runs first, so AddOrderArchiveRecord is only tried when no row with this
            // OrderId and ShopId is found.
            return existOrder(dbPath, item) || (AddOrderArchiveRecord(dbPath, item));
        }



        /// <summary>
        /// Saves both rows for an order under the same year rule as Migration; isFile defaults to
        /// false and is stored as the IsFile column.
        /// </summary>
        public bool SaveOrder(AliOrderTemp aliOrder, OnlineShop shop,bool isFile=false)
        {
            var year = aliOrder.OrderBeginDate.Year;

            if (DateTime.Now.Year - year <= 1)
            {
                year = 0;
            }
            var dbPath = Create(year, ArchiveDbType.OrderArchiveRecord, CreateArchiveTable());

            var item = new ArchiveOrderInfo
            {
                BuyerName = string.Join(" ", aliOrder.BuyerInfo.FirstName, aliOrder.BuyerInfo.LastName),
                CountryCode = aliOrder.CountryCode,
                TrackingNumber = aliOrder.OrderPackage?.FirstOrDefault()?.TrackingNumber,
                PayAmount = aliOrder.PayAmount,
                OrderId = aliOrder.MergeFlag ? aliOrder.ChildOrderIds.First() : aliOrder.OrderID,
                OrderPayTime = aliOrder.OrderPayTime,
                CurrencyCode = aliOrder.CurrencyCode,
                CurrentShop = shop,
                IsFile = isFile,
                OrderBeginDate = aliOrder.OrderBeginDate,
                MergeFlag = aliOrder.MergeFlag,
            };
            if (aliOrder.MergeFlag)
            {
                item.ChildIds = aliOrder.ChildOrderIds.ToList();
            }
            // An existing summary row returns true at once without checking or writing the JSON
            // table.
            if (!existOrder(dbPath, item))
            {
                if (AddOrderArchiveRecord(dbPath, item))
                {
                    // The order file uses the same year as the record file, so GetOrderById must
                    // be called with that year to find the JSON.
                    var dbOrderPath = Create(year, ArchiveDbType.Order, CreateOrderTable());
                    var added = AddOrderArchive(dbOrderPath, aliOrder);
                    if (!added)
                    {
                        // Undoes the summary row when the JSON insert fails, so a record never
                        // stays without its order after this call; the return value then stays
                        // false.
                        deleteArchiveRecord(dbPath, item);
                    }
                    return added;
                }
            }
            else
            {
                return true;
            }
            // Reached only when the summary insert itself failed.
            return false;
        }

        /// <summary>
        /// Returns true when a row with this OrderId and ShopId exists. Any exception, including a
        /// null CurrentShop, is swallowed and gives false, which lets the caller go on to the
        /// insert.
        /// </summary>
        private bool existOrder(string dbPath, ArchiveOrderInfo item)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                try
                {
                    const string strSql = @"select count(*) from [AliOrderArchiveRecord] where OrderId=@OrderId and ShopId=@ShopId";
                    var ps = new[]
                    {
                        new SQLiteParameter("@OrderId", DbType.Int64) {Value = item.OrderId},
                        new SQLiteParameter("@ShopId", DbType.Int32) {Value = item.CurrentShop.ShopId}
                    };
                    using (var cmd = new SQLiteCommand(strSql, conn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddRange(ps);
                        return cmd.ExecuteScalar().ToInt32(0) > 0;

                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            return false;
        }
        /// <summary>
        /// 是否已经归档
        /// </summary>
        public bool Exist(DateTime orderBeginDate, int shopId, long orderId)
        {
            var year = orderBeginDate.Year;

            if (DateTime.Now.Year - year <= 1)
            {
                year = 0;
            }
            var dbPath = Create(year, ArchiveDbType.OrderArchiveRecord, CreateArchiveTable());
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                try
                {
                    // AND binds tighter than OR in SQL, so a row counts when both ShopId and
                    // OrderId match, or when its ChildIds text contains the id under any shop.
                    var strSql = $"select count(*) from [AliOrderArchiveRecord] where ShopId=@ShopId and OrderId=@OrderId or ChildIds like '%{orderId}%' ";
                    var ps = new[]
                    {
                        new SQLiteParameter("@OrderId", DbType.Int64) {Value = orderId},
                        new SQLiteParameter("@ShopId", DbType.Int32) {Value=shopId}
                    };
                    using (var cmd = new SQLiteCommand(strSql, conn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddRange(ps);
                        return cmd.ExecuteScalar().ToInt32(0) > 0;

                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            return false;
        }

        /// <summary>
        /// Used by SaveOrder to remove the summary row again; errors are swallowed and give false,
        /// so a failed undo is not reported.
        /// </summary>
        private bool deleteArchiveRecord(string dbPath, ArchiveOrderInfo item)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                try
                {
                    const string strSql = @"delete from [AliOrderArchiveRecord] where OrderId=@OrderId and ShopId=@ShopId";
                    var ps = new[]
                    {
                        new SQLiteParameter("@OrderId", DbType.Int64) {Value = item.OrderId},
                        new SQLiteParameter("@ShopId", DbType.Int32) {Value = item.CurrentShop.ShopId}
                    };
                    using (var cmd = new SQLiteCommand(strSql, conn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddRange(ps);
                        return cmd.ExecuteNonQuery() > 0;

                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts one summary row. A null ChildIds is written as an empty string, and CreateTime
        /// is the moment of insert, not a value from the item. A duplicate OrderId breaks the
        /// primary key, and that error, like any other, returns false.
        /// </summary>
        private bool AddOrderArchiveRecord(string dbPath, ArchiveOrderInfo item)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                try
                {
                    const string strSql = @"insert into [AliOrderArchiveRecord](OrderId,ShopId,MergeFlag,ChildIds,CountryCode,BuyerPersonName,CreateTime,[PayAmount],[CurrencyCode],[OrderBeginDate],[OrderPayTime],[TrackingNumber],IsFile)values(@OrderId,@ShopId,@MergeFlag,@ChildIds,@CountryCode,@BuyerPersonName,@CreateTime,@PayAmount,@CurrencyCode,@OrderBeginDate,@OrderPayTime,@TrackingNumber,@IsFile)";
                    var ps = new[]
                    {
                        new SQLiteParameter("@OrderId", DbType.Int64) {Value = item.OrderId},
                        new SQLiteParameter("@ShopId", DbType.Int32) {Value = item.CurrentShop.ShopId},
                        new SQLiteParameter("@MergeFlag", DbType.Boolean) {Value = item.MergeFlag},
                        new SQLiteParameter("@ChildIds", DbType.String) {Value = item.ChildIds!=null ? string.Join(",", item.ChildIds):""},
                        new SQLiteParameter("@CountryCode", DbType.String) {Value = item.CountryCode},
                        new SQLiteParameter("@BuyerPersonName", DbType.String) {Value = item.BuyerName},
                        new SQLiteParameter("@CreateTime", DbType.DateTime) {Value = DateTime.Now},
                        new SQLiteParameter("@PayAmount", DbType.Double) {Value = item.PayAmount},
                        new SQLiteParameter("@CurrencyCode", DbType.String) {Value = item.CurrencyCode },
                        new SQLiteParameter("@OrderBeginDate", DbType.DateTime) {Value = item.OrderBeginDate },
                        new SQLiteParameter("@OrderPayTime", DbType.DateTime) {Value = item.OrderPayTime },
                        new SQLiteParameter("@TrackingNumber", DbType.String) {Value = item.TrackingNumber },
                        new SQLiteParameter("@IsFile", DbType.Boolean) {Value = item.IsFile }
                    };
                    using (var cmd = new SQLiteCommand(strSql, conn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddRange(ps);
                        return cmd.ExecuteNonQuery() > 0;

                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts the whole order as Json.NET text. ShopId is read from the order itself, while
        /// the summary row takes it from the shop passed to SaveOrder.
        /// </summary>
        private bool AddOrderArchive(string dbPath, AliOrderTemp item)
        {
            using (var conn = new SQLiteConnection(DatabaseInfo.GenConnectionString(dbPath, "")))
            {
                conn.Open();
                try
                {
                    const string strSql = @"insert into [AliOrderArchive](OrderId,ShopId,OrderInfo)values(@OrderId,@ShopId,@OrderInfo)";
                    var ps = new[]
                    {
                        new SQLiteParameter("@OrderId", DbType.Int64) {Value = item.MergeFlag ? item.ChildOrderIds.First() : item.OrderID},
                        new SQLiteParameter("@ShopId", DbType.Int64) {Value = item.ShopId},
                        new SQLiteParameter("@OrderInfo", DbType.String) {Value = JsonConvert.SerializeObject(item)}
                    };
                    using (var cmd = new SQLiteCommand(strSql, conn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddRange(ps);
                        return cmd.ExecuteNonQuery() > 0;

                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            return false;
        }
        #endregion
        #endregion
    }
}
