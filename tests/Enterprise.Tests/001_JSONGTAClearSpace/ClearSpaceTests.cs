/*
 * Exercises the clear-space feature inside a throwaway folder. FileHelper scans a folder for files
 * with given suffixes and reports each one through eventLoadFile into a FileModel. The FileModel
 * counts and sizes only the files older than its chosen number of days. ClearFiles deletes a list
 * of paths and reports each through eventDeleteFile. ClearSpaceViewModel writes the chosen items
 * and options back into the config XML, and finds shop databases under Data/Shop, where
 * DeleteHistory removes old orders with their linked rows.
 */
using JSON.GTA.ClearSpace;
using JSON.GTA.ClearSpace.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Enterprise.Tests.ClearSpace
{
    public class ClearSpaceTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance. xUnit builds a fresh instance for every test, so each test gets
        /// its own empty folder, which Dispose deletes with everything in it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "clearspace-" + Guid.NewGuid().ToString("N"));

        public ClearSpaceTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Creates any missing parent folders and writes exactly 10 bytes. It then backdates the
        /// last write time by daysOld days, which is what the age filter compares against, and
        /// returns the full path.
        /// </summary>
        private string MakeFile(string relative, int daysOld)
        {
            var path = Path.Combine(_dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "0123456789");
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysOld));
            return path;
        }

        /// <summary>
        /// Four files: three end in .log, one of them in a subfolder, and one ends in .txt. With 7
        /// days chosen, two of the .log files are old enough, so 2 files of 10 bytes give a
        /// FileSize of 20.
        /// </summary>
        [Fact]
        public void Scan_CountsFilesOfTheSuffixAndAge_DeleteRemovesThem_AndTheChoicesAreSaved()
        {
            var configPath = Path.Combine(_dir, "Config.xml");
            File.WriteAllText(configPath,
                "<config><item name=\"日志\" path=\"Log\" IsSelect=\"False\"><options>" +
                "<option value=\"0\" IsSelect=\"True\">全部</option><option value=\"7\">7天之前</option>" +
                "</options><Suffixs>.log</Suffixs></item></config>");
            var oldLog = MakeFile(Path.Combine("Log", "old.log"), 10);
            var oldNested = MakeFile(Path.Combine("Log", "sub", "old2.log"), 10);
            var newLog = MakeFile(Path.Combine("Log", "new.log"), 0);
            var oldText = MakeFile(Path.Combine("Log", "old.txt"), 10);

            // Path is the root that the model's FilePath "Log" is joined to for the scan below.
            var viewModel = new ClearSpaceViewModel(null) { Path = _dir };
            var model = new FileModel { Name = "日志", FilePath = "Log", IsSelect = true, Suffixs = new List<string> { ".log" }, SelectItem = 7 };
            viewModel.Datas.Add(model);
            var helper = new FileHelper { LoadFileSender = model, DeleteFileSender = model };
            // Each loaded file is routed to the FileModel set as LoadFileSender, which adds it to
            // its own FileList.
            helper.eventLoadFile += (sender, e) => ((FileModel)sender).FileList.Add(e);
            var deleted = new List<string>();
            helper.eventDeleteFile += (sender, e) => deleted.Add(e.Path);

            helper.ReadFile(Path.Combine(viewModel.Path, model.FilePath), model.Suffixs.ToArray());
            // Assigns the same age choice again after the list is filled, so the count and size
            // checked next reflect the loaded files.
            model.SelectItem = model.SelectItem;

            // FileList holds every .log file in the tree whatever its age, including the nested
            // one. The .txt file is never loaded.
            Assert.Equal(3, model.FileList.Count);
            Assert.Equal(2, model.FileCount);
            Assert.Equal(20, model.FileSize);

            // GetFileList yields only the files that pass the age filter, so only the two old logs
            // are handed to ClearFiles and reported as deleted.
            helper.ClearFiles(model.GetFileList().Select(f => f.Path).ToArray());

            Assert.Equal(new[] { oldLog, oldNested }.OrderBy(p => p), deleted.OrderBy(p => p));
            Assert.False(File.Exists(oldLog) || File.Exists(oldNested));
            Assert.True(File.Exists(newLog) && File.Exists(oldText));

            // The item's selection and its chosen option are written back. The option 0 that was
            // marked selected in the file is cleared, which leaves exactly one selected option.
            viewModel.SaveConfig(configPath);
            var xml = new XmlDocument();
            xml.Load(configPath);
            Assert.Equal("True", xml.SelectSingleNode("config/item/@IsSelect").Value);
            Assert.Equal("7", xml.SelectSingleNode("config/item/options/option[@IsSelect='True']/@value").Value);
            Assert.Single(xml.SelectNodes("config/item/options/option[@IsSelect='True']").Cast<XmlNode>());
        }

        /// <summary>
        /// Order 1 is 12 months old and order 2 is one month old. With 3, only order 1 is removed,
        /// and the return value counts that one order.
        /// </summary>
        [Fact]
        public void DeleteHistory_RemovesOldOrdersWithTheirRows_AndKeepsNewerOrders()
        {
            var shopFolder = Path.Combine(_dir, "Data", "Shop", "Ali", "123");
            Directory.CreateDirectory(shopFolder);
            // The database sits under Data/Shop/<platform>/<shop id>. The view model finds it
            // there and names it by the part below Shop.
            var dbPath = Path.Combine(shopFolder, ShopDB.FileName);
            using (var conn = new SQLiteConnection("Data Source=" + dbPath + ";"))
            {
                conn.Open();
                Run(conn, "create table ALI_ORDER_INFO(ID integer primary key, ORDER_ID integer, ORDER_DATE_BEGIN datetime);" +
                          "create table ALI_ORDER_PRODUCT(ID integer primary key, ORDER_ID integer);" +
                          "create table ALI_ORDER_PACKET(PACKAGEID integer primary key, ORDER_AUTOID integer);" +
                          "create table ALI_PACKET_PRODUCT(ID integer primary key, PACKET_ID integer);" +
                          "create table ALI_ORDER_ISSUEINFO(ID integer primary key, ORDERID integer);");
                AddOrder(conn, 1, 1001, DateTime.Now.AddMonths(-12));
                AddOrder(conn, 2, 1002, DateTime.Now.AddMonths(-1));
            }

            var viewModel = new ClearSpaceViewModel(null) { Path = _dir };
            var shop = Assert.Single(viewModel.ShopDBs);
            Assert.Equal(Path.Combine("Ali", "123"), shop.Name);

            Assert.Equal(1, viewModel.DeleteHistory(viewModel.ShopDBs.ToArray(), 3));

            using (var conn = new SQLiteConnection("Data Source=" + dbPath + ";"))
            {
                conn.Open();
                // group_concat joins the remaining values into one string, so a lone "1002" means
                // exactly one row is left. Packet rows hang off the info row's ID (2, packet 20),
                // not off ORDER_ID.
                Assert.Equal("1002", Scalar(conn, "select group_concat(ORDER_ID) from ALI_ORDER_INFO"));
                Assert.Equal("1002", Scalar(conn, "select group_concat(ORDER_ID) from ALI_ORDER_PRODUCT"));
                Assert.Equal("1002", Scalar(conn, "select group_concat(ORDERID) from ALI_ORDER_ISSUEINFO"));
                Assert.Equal("2", Scalar(conn, "select group_concat(ORDER_AUTOID) from ALI_ORDER_PACKET"));
                Assert.Equal("20", Scalar(conn, "select group_concat(PACKET_ID) from ALI_PACKET_PRODUCT"));
            }
        }

        /// <summary>
        /// The config is empty and there is no Data folder. Saving adds no item, scanning a missing
        /// folder raises no load event and throws nothing, and no shop is found, so DeleteHistory
        /// returns 0.
        /// </summary>
        [Fact]
        public void NoFoldersAndNoShops_LeaveTheConfigAndListsEmpty()
        {
            var configPath = Path.Combine(_dir, "Config.xml");
            File.WriteAllText(configPath, "<config></config>");

            var viewModel = new ClearSpaceViewModel(null) { Path = _dir };
            viewModel.SaveConfig(configPath);
            var loaded = 0;
            var helper = new FileHelper();
            helper.eventLoadFile += (sender, e) => loaded++;
            helper.ReadFile(Path.Combine(_dir, "Missing"), new string[0]);

            Assert.Empty(viewModel.ShopDBs);
            Assert.Equal(0, viewModel.DeleteHistory(viewModel.ShopDBs.ToArray(), 3));
            Assert.Equal(0, loaded);
            var xml = new XmlDocument();
            xml.Load(configPath);
            Assert.Empty(xml.SelectNodes("config/item").Cast<XmlNode>());
        }

        /// <summary>
        /// Inserts one order across all five tables in a single command. The packet id is ID times
        /// 10, so order 1 gets packet 10 and order 2 gets packet 20, and ORDER_AUTOID points to the
        /// info row's ID.
        /// </summary>
        private static void AddOrder(SQLiteConnection conn, long id, long orderId, DateTime begin)
        {
            using (var cmd = new SQLiteCommand(
                "insert into ALI_ORDER_INFO(ID, ORDER_ID, ORDER_DATE_BEGIN) values (@ID, @ORDER_ID, @ORDER_DATE_BEGIN);" +
                "insert into ALI_ORDER_PRODUCT(ORDER_ID) values (@ORDER_ID);" +
                "insert into ALI_ORDER_ISSUEINFO(ORDERID) values (@ORDER_ID);" +
                "insert into ALI_ORDER_PACKET(PACKAGEID, ORDER_AUTOID) values (@ID * 10, @ID);" +
                "insert into ALI_PACKET_PRODUCT(PACKET_ID) values (@ID * 10);", conn))
            {
                cmd.Parameters.Add(new SQLiteParameter("@ID", DbType.Int64) { Value = id });
                cmd.Parameters.Add(new SQLiteParameter("@ORDER_ID", DbType.Int64) { Value = orderId });
                cmd.Parameters.Add(new SQLiteParameter("@ORDER_DATE_BEGIN", DbType.DateTime) { Value = begin });
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs several semicolon-separated statements in a single command.
        /// </summary>
        private static void Run(SQLiteConnection conn, string sql)
        {
            using (var cmd = new SQLiteCommand(sql, conn))
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Convert.ToString turns a null or DBNull result, such as group_concat over no rows, into
        /// an empty string.
        /// </summary>
        private static string Scalar(SQLiteConnection conn, string sql)
        {
            using (var cmd = new SQLiteCommand(sql, conn))
                return System.Convert.ToString(cmd.ExecuteScalar());
        }
    }
}
