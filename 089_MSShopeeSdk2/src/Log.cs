/*
 * Appends one JSON line per call to a per-day log file in a Log folder beside the application. The
 * two public writers pick the file name, a plain date or a success-prefixed date, and each holds
 * its own lock. The shared private writer then finds or creates the folder and appends an object
 * with the time, URL, request and response.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace MS.Shopee.Sdk2
{
    internal class Log
    {
        private static object _lock = new object();

        private static object _lockSuccess = new object();

        public static void WriteLog(string url, string parm, string result)
        {
            lock (_lock)
            {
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

        private static void WriteLog(string fileName, string url, string parm, string result)
        {
            string logFolder = null;
            if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
            {
                // A base directory ending in bin, such as C:\app\bin, logs to C:\app\Log instead
                // of to a folder inside bin.
                logFolder = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
            }
            else
            {
                logFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }
            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }
            string path = Path.Combine(logFolder, fileName);
            string entry = JsonConvert.SerializeObject(new
            {
                WriteDate = DateTime.Now.ToString("u"),
                Url = url,
                Request = parm,
                Response = result
            });
            entry += Environment.NewLine;
            File.AppendAllText(path, entry);
        }
    }
}
