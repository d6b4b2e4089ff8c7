/*
 * Reads and writes the program's key/value settings and the carriers' saved accounts in the user
 * SQLite database, opening a new connection for each operation. All access goes through the static
 * DBLock, so statements and transactions from different threads run one at a time. The static
 * tablesMade flag makes the first Open of the process create both tables. Settings are plain text
 * values, some of them JSON that GetSettingToJsonData reads back. An account is stored whole as
 * JSON in Data, with its carrier copied to LogistCompany for filtering and its SeqId taken from
 * the row key.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The program's own settings and saved carrier accounts, kept in the user database
    /// (tables Setting and LogisticsAccount).
    /// </summary>
    public class SettingBLL
    {
        /// <summary>
        /// Held around every Open, so the tablesMade check and each statement or transaction run
        /// one at a time.
        /// </summary>
        private static readonly object DBLock = new object();
        /// <summary>
        /// Set once the CREATE statements have run in Open and never cleared, so later opens skip
        /// them.
        /// </summary>
        private static bool tablesMade;

        /// <summary>
        /// Each call gives a new instance; the instances share only the static lock and flag, so
        /// any of them can be used.
        /// </summary>
        public static SettingBLL CreateInstance()
        {
            return new SettingBLL();
        }

        /// <summary>
        /// 服务器违禁词: the words of the current shop's platform on the account server's prohibited list;
        /// null without a current shop.
        /// </summary>
        public string[] QueryServerWordcquiredata()
        {
            var shop = AppContext.CurrentShop;
            // Also null when the client returns no list; otherwise only the Word of each entry is
            // kept.
            return shop == null ? null : ApiClient.GetProhibitedClient().GetProhibitedWords(shop.ShopType)?.Select(w => w.Word).ToArray();
        }

        public string GetSetting(SettingKeys key)
        {
            return GetSetting(key.ToString());
        }

        /// <summary>
        /// The stored value, or an empty string when the key was never saved.
        /// </summary>
        public string GetSetting(string key)
        {
            // ExecuteScalar gives null for a key with no row and DBNull for a NULL value; the
            // as-cast turns both, and any non-text value, into an empty string.
            var value = Scalar("SELECT Value FROM Setting WHERE Key=@Key", new SQLiteParameter("@Key", key));
            return value as string ?? string.Empty;
        }

        public T GetSettingToJsonData<T>(SettingKeys key)
        {
            var json = GetSetting(key);
            // An unsaved or empty setting gives default(T), such as null for a class or 0 for an
            // int, without calling the deserializer.
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        public bool SaveSetting(SettingKeys key, string value)
        {
            return SaveSetting(key.ToString(), value);
        }

        public bool SaveSetting(string key, string value)
        {
            // Key is the table's primary key, so saving an existing key overwrites its value; the
            // result is true when the row was written.
            return Execute("INSERT OR REPLACE INTO Setting(Key, Value) VALUES(@Key, @Value)",
                new SQLiteParameter("@Key", key), new SQLiteParameter("@Value", value)) > 0;
        }

        /// <summary>
        /// The shop's tax (IOSS/VAT) number that carriers declare, saved under "Tax" + shop id.
        /// </summary>
        public string GetTax(long shopId)
        {
            // For shop id 42 the key is "Tax42"; an unsaved number reads back as an empty string.
            return GetSetting("Tax" + shopId);
        }

        public bool SaveTax(long shopId, string tax)
        {
            return SaveSetting("Tax" + shopId, tax);
        }

        public LogisticsAccount[] GetAccounts(int company)
        {
            var list = new List<LogisticsAccount>();
            lock (DBLock)
            {
                using (var conn = Open())
                using (var cmd = new SQLiteCommand("SELECT SeqId, Data FROM LogisticsAccount WHERE LogistCompany=@Company ORDER BY SeqId", conn))
                {
                    // The carrier code filters on the LogistCompany column, not on the JSON.
                    cmd.Parameters.Add(new SQLiteParameter("@Company", company));
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var account = JsonConvert.DeserializeObject<LogisticsAccount>(reader.GetString(1));
                            // The row key overrides whatever SeqId the JSON holds, because a new
                            // account's JSON is written while its SeqId is still 0. SQLite returns
                            // the integer key as a 64-bit value, hence the conversion.
                            account.SeqId = Convert.ToInt32(reader.GetValue(0));
                            list.Add(account);
                        }
                    }
                }
            }
            // An empty array when the carrier has no saved account.
            return list.ToArray();
        }

        /// <summary>
        /// Inserts the account when its SeqId is 0 (and gives it the new SeqId), else updates it.
        /// </summary>
        public bool SaveLogistiAccount(LogisticsAccount account)
        {
            lock (DBLock)
            {
                using (var conn = Open())
                using (var tran = conn.BeginTransaction())
                {
                    // The transaction keeps the insert and the LastInsertRowId read in Save
                    // together. It is committed even when an update matched no row, and false is
                    // then returned.
                    var ok = Save(conn, account);
                    tran.Commit();
                    return ok;
                }
            }
        }

        public bool SaveLogistiAccount(LogisticsAccount[] accounts)
        {
            lock (DBLock)
            {
                using (var conn = Open())
                using (var tran = conn.BeginTransaction())
                {
                    foreach (var account in accounts)
                    {
                        // Returning before Commit disposes the transaction uncommitted, which
                        // rolls back the accounts already written. Their objects in memory keep
                        // the SeqIds and times Save gave them.
                        if (!Save(conn, account))
                            return false;
                    }
                    tran.Commit();
                    return true;
                }
            }
        }

        /// <summary>
        /// Makes the account with this SeqId the default of its carrier, and the carrier's other accounts not.
        /// </summary>
        public bool SetIsDefault(DefaultSettingType type, int seqId)
        {
            // Finds the account's carrier; null means no account has this SeqId.
            var company = Scalar("SELECT LogistCompany FROM LogisticsAccount WHERE SeqId=@SeqId", new SQLiteParameter("@SeqId", seqId));
            if (company == null)
                return false;
            var accounts = GetAccounts(Convert.ToInt32(company));
            // Example: a carrier with accounts 3, 5 and 8 and seqId 5 leaves only account 5 as
            // default, and all three are written back in one transaction.
            foreach (var account in accounts)
                account.IsDefault = account.SeqId == seqId;
            return SaveLogistiAccount(accounts);
        }

        public bool DeleteAccount(int seqId)
        {
            // False when no account has this SeqId.
            return Execute("DELETE FROM LogisticsAccount WHERE SeqId=@SeqId", new SQLiteParameter("@SeqId", seqId)) > 0;
        }

        private static bool Save(SQLiteConnection conn, LogisticsAccount account)
        {
            var now = DateTime.Now;
            // SeqId 0 marks a new account. Only then is CreateTime set, while UpdateTime changes
            // on every save.
            if (account.SeqId == 0)
                account.CreateTime = now;
            account.UpdateTime = now;
            // Serialized before the insert, so a new account's stored JSON holds SeqId 0, which
            // GetAccounts replaces with the row key.
            var data = new SQLiteParameter("@Data", JsonConvert.SerializeObject(account));
            var company = new SQLiteParameter("@Company", account.LogistCompany);
            if (account.SeqId == 0)
            {
                Execute(conn, "INSERT INTO LogisticsAccount(LogistCompany, Data) VALUES(@Company, @Data)", company, data);
                // Read on the same connection right after the insert, giving the AUTOINCREMENT key
                // the row received.
                account.SeqId = (int)conn.LastInsertRowId;
                return true;
            }
            // False when no row has this SeqId; nothing is inserted in that case.
            return Execute(conn, "UPDATE LogisticsAccount SET LogistCompany=@Company, Data=@Data WHERE SeqId=@SeqId",
                company, data, new SQLiteParameter("@SeqId", account.SeqId)) > 0;
        }

        private static SQLiteConnection Open()
        {
            // The caller disposes the returned open connection.
            var conn = new SQLiteConnection(DatabaseInfo.UserDB.ConnectionString);
            conn.Open();
            // Every caller of Open holds DBLock, so only one thread at a time checks and sets the
            // flag.
            if (!tablesMade)
            {
                Execute(conn, "CREATE TABLE IF NOT EXISTS Setting(Key TEXT PRIMARY KEY, Value TEXT)");
                Execute(conn, "CREATE TABLE IF NOT EXISTS LogisticsAccount(SeqId INTEGER PRIMARY KEY AUTOINCREMENT, LogistCompany INTEGER, Data TEXT)");
                tablesMade = true;
            }
            return conn;
        }

        /// <summary>
        /// Takes no lock itself; each of its callers already holds DBLock.
        /// </summary>
        private static int Execute(SQLiteConnection conn, string sql, params SQLiteParameter[] parameters)
        {
            using (var cmd = new SQLiteCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parameters);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens and closes a connection for each statement, so it cannot join a transaction; Save
        /// uses the connection overload for that.
        /// </summary>
        private static int Execute(string sql, params SQLiteParameter[] parameters)
        {
            lock (DBLock)
            {
                using (var conn = Open())
                    return Execute(conn, sql, parameters);
            }
        }

        private static object Scalar(string sql, params SQLiteParameter[] parameters)
        {
            lock (DBLock)
            {
                using (var conn = Open())
                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    cmd.Parameters.AddRange(parameters);
                    // Returns the first column of the first row, or null when no row matches.
                    return cmd.ExecuteScalar();
                }
            }
        }
    }
}
