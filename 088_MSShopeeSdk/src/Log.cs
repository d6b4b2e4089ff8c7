/*
 * Appends one JSON line per call to a daily log file. Failures and successes go to separate files,
 * each guarded by its own lock.
 */
using Newtonsoft.Json;
using System;

namespace MS.Shopee.Sdk
{
    internal class Log
    {

        static object _lock = new object();
        static object _lockSuccess = new object();

        public static void WriteLog(string url, string parm, string result)
        {
            lock (_lock)
            {
                // The name comes from the local date in yyyy-MM-dd form, so a new file starts each
                // day.
                WriteLog(DateTime.Now.ToString("yyyy-MM-dd") + ".log", url, parm, result);

            }
        }

        public static void WriteSuccessLog(string url, string parm, string result)
        {
            lock (_lockSuccess)
            {
                WriteLog("success" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", url, parm, result);
            }
        }

        static void WriteLog(string fileName, string url,string parm, string result)
        {
            string logFileFolder = null;
            // Only a base path ending in bin with no trailing separator takes this branch; Replace
            // swaps every bin in the path, not just the last.
            if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
            {
                logFileFolder = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
            }
            else
            {
                logFileFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }
            if (!System.IO.Directory.Exists(logFileFolder))
            {
                System.IO.Directory.CreateDirectory(logFileFolder);
            }


            string logFile = System.IO.Path.Combine(logFileFolder, fileName);

            // AppendAllText creates the file on first use. Each entry is one JSON line, so the
            // file reads line by line.
            string txt = JsonConvert.SerializeObject(new { Date = DateTime.Now.ToString("u"), url, parm,result });

            txt += Environment.NewLine;

            System.IO.File.AppendAllText(logFile, txt);
        }

    }
}
