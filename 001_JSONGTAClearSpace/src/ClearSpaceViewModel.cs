using JSON.GTA.ClearSpace.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Xml;

namespace JSON.GTA.ClearSpace
{
    /// <summary>
    /// State of the clean-up window: the cache folders of Config.xml and the shops' order databases.
    /// </summary>
    public class ClearSpaceViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// Removes the products, issues, packets and packet products of the orders begun before
        /// @Date, in the order tables the shop's order DAL writes; DeleteOrdersSql then the orders.
        /// </summary>
        private const string DeleteOrderRowsSql =
            "delete from ALI_PACKET_PRODUCT where PACKET_ID in (select PACKAGEID from ALI_ORDER_PACKET where ORDER_AUTOID in (select ID from ALI_ORDER_INFO where ORDER_DATE_BEGIN < @Date));" +
            "delete from ALI_ORDER_PACKET where ORDER_AUTOID in (select ID from ALI_ORDER_INFO where ORDER_DATE_BEGIN < @Date);" +
            "delete from ALI_ORDER_ISSUEINFO where ORDERID in (select ORDER_ID from ALI_ORDER_INFO where ORDER_DATE_BEGIN < @Date);" +
            "delete from ALI_ORDER_PRODUCT where ORDER_ID in (select ORDER_ID from ALI_ORDER_INFO where ORDER_DATE_BEGIN < @Date);";

        private const string DeleteOrdersSql = "delete from ALI_ORDER_INFO where ORDER_DATE_BEGIN < @Date;";

        private string _path;
        private bool _isLoad;
        private bool _isShowMessage;
        private long _totalSize;
        private long _selectSize;
        private int _selectedMonth = 3;

        /// <summary>
        /// The window hands itself in; nothing of it is needed here, so this class stays free of
        /// WPF types.
        /// </summary>
        public ClearSpaceViewModel(object owner)
        {
        }

        public ObservableCollection<FileModel> Datas { get; } = new ObservableCollection<FileModel>();

        public ObservableCollection<ShopDB> ShopDBs { get; } = new ObservableCollection<ShopDB>();

        public ClearType SelectClearType { get; set; }

        /// <summary>
        /// The program folder. Setting it lists the shops' order databases under Data\Shop.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                ShopDBs.Clear();
                var shopFolder = System.IO.Path.Combine(value, "Data", "Shop");
                if (Directory.Exists(shopFolder))
                {
                    foreach (var file in Directory.GetFiles(shopFolder, ShopDB.FileName, SearchOption.AllDirectories))
                    {
                        var folder = System.IO.Path.GetDirectoryName(file);
                        ShopDBs.Add(new ShopDB { Name = folder.Substring(shopFolder.Length + 1), FilePath = file });
                    }
                }
                OnPropertyChanged(nameof(Path));
            }
        }

        public bool IsLoad
        {
            get { return _isLoad; }
            set { _isLoad = value; OnPropertyChanged(nameof(IsLoad)); }
        }

        public bool IsShowMessage
        {
            get { return _isShowMessage; }
            set { _isShowMessage = value; OnPropertyChanged(nameof(IsShowMessage)); }
        }

        public long TotalSize
        {
            get { return _totalSize; }
            set { _totalSize = value; OnPropertyChanged(nameof(TotalSize)); }
        }

        public long SelectSize
        {
            get { return _selectSize; }
            set { _selectSize = value; OnPropertyChanged(nameof(SelectSize)); }
        }

        /// <summary>Orders older than this many months are deleted.</summary>
        public int SelectedMonth
        {
            get { return _selectedMonth; }
            set { _selectedMonth = value; OnPropertyChanged(nameof(SelectedMonth)); }
        }

        /// <summary>
        /// Writes the folders' choices (IsSelect and the chosen age option) back to Config.xml.
        /// </summary>
        public void SaveConfig(string xmlPath)
        {
            var xml = new XmlDocument();
            xml.Load(xmlPath);
            foreach (XmlElement item in xml.SelectNodes("config/item"))
            {
                var data = Datas.FirstOrDefault(d => d.Name == item.GetAttribute("name") && d.FilePath == item.GetAttribute("path"));
                if (data == null)
                {
                    continue;
                }
                item.SetAttribute("IsSelect", data.IsSelect.ToString());
                foreach (XmlElement option in item.SelectNodes("options/*"))
                {
                    option.SetAttribute("IsSelect", (Convert.ToInt(option.GetAttribute("value")) == data.SelectItem).ToString());
                }
            }
            xml.Save(xmlPath);
        }

        /// <summary>
        /// Deletes, in each shop's order database, the orders begun more than months ago, then
        /// compacts the file. Returns the number of orders deleted.
        /// </summary>
        public int DeleteHistory(ShopDB[] shopDBs, int months)
        {
            var date = DateTime.Now.AddMonths(-months);
            var count = 0;
            foreach (var shopDB in shopDBs)
            {
                using (var conn = new SQLiteConnection("Data Source=" + shopDB.FilePath + ";FailIfMissing=True;"))
                {
                    conn.Open();
                    using (var tran = conn.BeginTransaction())
                    {
                        Execute(conn, DeleteOrderRowsSql, date);
                        count += Execute(conn, DeleteOrdersSql, date);
                        tran.Commit();
                    }
                    Execute(conn, "vacuum", null);
                }
            }
            return count;
        }

        private static int Execute(SQLiteConnection conn, string sql, DateTime? date)
        {
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                if (date != null)
                {
                    cmd.Parameters.Add(new SQLiteParameter("@Date", System.Data.DbType.DateTime) { Value = date.Value });
                }
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
