/*
 * Collects feature-usage events in an in-memory queue and uploads them to the member API from a
 * background worker. The single instance in Current starts the worker as soon as it is built. When
 * AccountId is positive, the worker first uploads the rows left in the local SQLite table and then
 * clears that table. After that it drains the queue every 15 minutes. Uploads go in pages of up to
 * 100 with up to three attempts each, and records of a failed page go back into the queue through
 * Record. Dispose writes whatever is still queued into SQLite so the next start can send it, and
 * asks the worker to stop.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading;

namespace JSON.GTA
{
    /// <summary>
    /// 程序功能使用情况记录
    /// 需要初始化构造函数 
    /// </summary>
    public class FunctionRecord : IDisposable
    {
        /// <summary>
        /// Runs the upload loop away from the calling thread; this class creates it, starts it and
        /// later disposes of it.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker; 
        /// <summary>
        /// 记录
        /// </summary>
        private readonly Queue<GtaFuncationRecord> _records = new Queue<GtaFuncationRecord>();

        /// <summary>
        /// Private so that Current is the only instance; the worker starts here, so building the
        /// instance already begins the startup upload.
        /// </summary>
        private FunctionRecord()
        {
            _backgroundWorker = new BackgroundWorker()
            {
                WorkerSupportsCancellation = true
            };
            _backgroundWorker.DoWork += _functionAction_DoWork;
            _backgroundWorker.RunWorkerCompleted += _functionAction_RunWorkerCompleted;
            _backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs once the loop ends, after cancellation or an exception, and detaches both handlers
        /// before disposing of the worker.
        /// </summary>
        private void _functionAction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _backgroundWorker.DoWork -= _functionAction_DoWork;
            _backgroundWorker.RunWorkerCompleted -= _functionAction_RunWorkerCompleted;
            _backgroundWorker.Dispose(); ;
        }

        private void _functionAction_DoWork(object sender, DoWorkEventArgs e)
        {
            #region 启动时的上传
            // Rows saved by an earlier Dispose are sent only when an account id is set; otherwise
            // they stay in the table for a later start.
            if (AppContext.AccountId > 0)
            {
                // 上传db记录
                var faiureRecord = this.GetAllFuncationRecord();
                if (faiureRecord.Any())
                {
                    pagingUpload(faiureRecord);
                    // The table is cleared whether or not every page went through: pagingUpload
                    // has already moved failed pages back into the in-memory queue, so they are
                    // sent in a later cycle or saved again by Dispose.
                    this.DeleteFunctionRecord();
                }
            }
            #endregion
            #region 定时
            while (true)
            {
                if (_records.Any())
                {
                    List<GtaFuncationRecord> faiureRecord;
                    // Copying and clearing under the lock lets Record keep adding records while
                    // the network upload runs outside the lock.
                    lock (_records)
                    {
                        faiureRecord = _records.ToList();
                        _records.Clear();
                    }
                    pagingUpload(faiureRecord);
                }
                // Cancellation is checked once per cycle, after the upload and before the sleep,
                // so a stop requested during the 15-minute wait takes effect only when the wait
                // ends.
                if (_backgroundWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                Thread.Sleep(15 * 60 * 1000); //15分钟 
            }
            #endregion
        }

        /// <summary>
        /// Splits the list into pages of 100 and sends each one; a page that still fails after its
        /// retries goes to failureRecord, and the remaining pages are still tried.
        /// </summary>
        private void pagingUpload(List<GtaFuncationRecord> list)
        {
            if (!list.Any())
            {
                return;
            }

            int totalCount = list.Count();
            int pagesize = 100;                               //分页后每页记录数
            if (totalCount <= pagesize)
            {
                if (!uploadFunctionRecords(list))
                {
                    failureRecord(list);
                }
            }
            else                                                     //将记录分页
            {
                // Ceiling division: 250 records give 250 / 100 = 2, plus 1 for the remainder of
                // 50, so 3 pages; 200 records give exactly 2.
                int pageCount = totalCount / pagesize + ((totalCount % pagesize == 0) ? 0 : 1);   //总页数 
                int len = pagesize;
                for (int pageIndex = 1; pageIndex <= pageCount; pageIndex++)
                {
                    if (pageIndex >= pageCount)
                    {
                        // Only the last page can be short: with 250 records the third page starts
                        // at index 200 and has length 250 % 100 = 50; when the count divides
                        // evenly it keeps the full 100.
                        len = (totalCount % pagesize == 0) ? pagesize : totalCount % pagesize;
                    }
                    var limitRecord = list.GetRange((pageIndex - 1) * pagesize, len);

                    if (!uploadFunctionRecords(limitRecord))
                    {
                        failureRecord(limitRecord);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the records to the API contract type and calls the member client. An exception
        /// leads to another attempt, with up to three attempts in all (retryIndex 0, 1, 2). A call
        /// that returns false is not retried.
        /// </summary>
        private bool uploadFunctionRecords(List<GtaFuncationRecord> limitRecord)
        {
            var retryIndex = 0;
            while (true)
            {
                try
                {
                    var data = new List<JSON.GTA.API.Contract.FunctionRecord>();
                    foreach (var item in limitRecord)
                    {
                        var functionRecord = new JSON.GTA.API.Contract.FunctionRecord();
                        // The contract carries the enum as its integer value.
                        functionRecord.FunctionId = (int)item.Function;
                        functionRecord.RecordTime = item.RecordTime;
                        data.Add(functionRecord);
                    }
                    return ApiClient.GetMemberClient().UploadFunctionRecords(data.ToArray());
                }
                catch
                {
                    if (retryIndex >= 2)
                    {
                        return false;
                    }
                    else retryIndex++;
                }
            }
        }

        /// <summary>
        /// Puts failed records back through Record with their original time, so a later cycle sends
        /// them again; Record takes the queue lock for each one.
        /// </summary>
        private void failureRecord(List<GtaFuncationRecord> limitRecord)
        {
             foreach (var item in limitRecord)
            {
                this.Record(item.Function, item.RecordTime);
            }
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="function"></param>
        /// <returns></returns>
        private bool AddFunctionRecord(GtaFuncationRecord[] function)
        {
            // Inserts all records in one transaction: either every row is stored, or on any error
            // none are stored and the method returns false.
            using (var con = new SQLiteConnection(DatabaseInfo.FunctionRecordDB.ConnectionString))
            {
                con.Open();
                using (var trans = con.BeginTransaction())
                {
                    try
                    {
                        string sql = "insert into GtaFunctionRecord(FunctionId,RecordTime) values(@FunctionId,@RecordTime)";
                        foreach (var item in function)
                        {
                            // One parameterised command per record, each bound to the same
                            // transaction.
                            using (var cmd = new SQLiteCommand(sql, trans.Connection, trans))
                            {
                                cmd.CommandType = CommandType.Text;
                                cmd.Parameters.AddWithValue("@FunctionId", (int)item.Function);
                                cmd.Parameters.AddWithValue("@RecordTime", item.RecordTime);
                                cmd.ExecuteNonQuery();
                            }
                        }
                        trans.Commit();
                        return true;
                    }
                    catch
                    {
                        trans.Rollback();
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        /// <returns></returns>
        private bool DeleteFunctionRecord()
        {
            // Removes every row of the table; returns true only when at least one row was deleted,
            // and false for an empty table or an error.
            using (var conn = new SQLiteConnection(DatabaseInfo.FunctionRecordDB.ConnectionString))
            {
                conn.Open();
                try
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = string.Format($"delete from GtaFunctionRecord");
                        return cmd.ExecuteNonQuery() > 0;
                    }
                }
                catch
                {
                    return false;
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// 取记录
        /// </summary>
        /// <returns></returns>
        private List<GtaFuncationRecord> GetAllFuncationRecord()
        {
            // Reads all stored rows and turns each into a record; any error, such as FunctionId
            // text that Enum.Parse cannot read, yields an empty list rather than a partial one.
            using (var con = new SQLiteConnection(DatabaseInfo.FunctionRecordDB.ConnectionString))
            {
                con.Open();
                try
                {
                    String sql = "select * from GtaFunctionRecord;";

                    using (SQLiteCommand cmd = con.CreateCommand())
                    {
                        List<GtaFuncationRecord> listFunctionRecord = new List<GtaFuncationRecord>();
                        using (var ds = GetDataSet(sql, cmd, null, CommandType.Text))
                        {
                            using (var table = ds.Tables[0])
                            {
                                foreach (DataRow row in table.Rows)
                                {
                                    var functionRecord = GtaFunctions.None;
                                    var recordTime = DateTime.Now;
                                    if (row["FunctionId"].ToString() != null)
                                    {
                                        // AddFunctionRecord stores the enum as an integer, and
                                        // Enum.Parse accepts that numeric text and maps it back to
                                        // a GtaFunctions value.
                                        functionRecord = (GtaFunctions)Enum.Parse(typeof(GtaFunctions), (row["FunctionId"].ToString()));
                                    }
                                    if (row["RecordTime"].ToString()!= null)
                                    {
                                        recordTime = Convert.ToDateTime(row["RecordTime"]);
                                    }
                                    GtaFuncationRecord gtaFunctionRecord = new GtaFuncationRecord(functionRecord,recordTime);
                                    listFunctionRecord.Add(gtaFunctionRecord);
                                }
                            } 
                        }
                        return listFunctionRecord;
                    }
                }
                catch
                {
                    return new List<GtaFuncationRecord>();
                }
            }
        }

        /// <summary>
        /// 获取内存数据表
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="command"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        private static DataSet GetDataSet(string sql, SQLiteCommand command, SQLiteParameter[] param, CommandType type)
        {
            // Sets the text and type on the caller's command and fills a new DataSet through a
            // data adapter; parameters are replaced only when an array is given, so null leaves
            // any existing ones in place.
            command.CommandText = sql;
            command.CommandType = type;
            if (param != null)
            {
                command.Parameters.Clear();
                command.Parameters.AddRange(param);
            }
            DataSet ds = new DataSet();
            new SQLiteDataAdapter
            {
                SelectCommand = command
            }.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Created when the class is first used, which also starts the background worker; no public
        /// constructor exists, so no other instance can be built.
        /// </summary>
        public static FunctionRecord Current { get; private set; } = new FunctionRecord();

        /// <summary>
        /// 程序功能使用情况记录
        /// </summary>
        /// <param name="function"></param>
        /// <param name="time"></param> 
        public void Record(GtaFunctions function, DateTime? time = null)
        {
            // None is never queued, so callers may pass it freely; a null time becomes the current
            // time in the record's constructor.
            lock (this._records)
            {
                if (function != GtaFunctions.None)
                {
                    _records.Enqueue(new GtaFuncationRecord(function, time));
                }
            }
        }

        /// <summary>
        /// Read-only pair of a used function and the moment of use.
        /// </summary>
        private class GtaFuncationRecord
        {
            public GtaFuncationRecord(GtaFunctions function, DateTime? time = null)
            {
                Function = function;
                if (!time.HasValue)
                {
                    RecordTime = DateTime.Now;
                    return;
                }
                RecordTime = time.Value;
            }

            public GtaFunctions Function { get; private set; }

            public DateTime RecordTime { get; private set; }
        }

        /// <summary>
        /// Persists anything still queued to SQLite before asking the worker to stop, so records
        /// made since the last upload wait in the table for the next start.
        /// </summary>
        public void Dispose()
        {
            if (_records.Any())
            {
                this.AddFunctionRecord(_records.ToArray());
                _records.Clear();
            }
            if (_backgroundWorker.IsBusy)
            {
                // CancelAsync only sets the flag and does not wait for the worker to finish.
                _backgroundWorker.CancelAsync();
            }
        }
    }
}
