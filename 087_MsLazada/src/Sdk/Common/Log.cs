/*
 * Appends one JSON line per call, holding date, url, parm and result, to a per-day file under a
 * Log/Lazada folder, and creates the folder when it is missing. WriteLog and WriteSuccessLog write
 * to different files, and each holds its own lock. Calls of one kind are serialized, but the two
 * kinds never block each other.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Web;

namespace Ms.Lazada.Sdk.Common
{
    class Log
    {
        static Object _lock = new Object();
        static Object _lockSuccess = new Object();
        public static void WriteLog(string url, string parm, string result)
        {
            lock (_lock)
            {
                WriteLog($"{DateTime.Now.ToString("yyyy-MM-dd")}.log", url, parm, result);
            }
        }

        public static void WriteSuccessLog(string url, string parm, string result)
        {
            lock (_lockSuccess)
            {
                WriteLog($"success{DateTime.Now.ToString("yyyy-MM-dd")}.log", url, parm, result);
            }
        }

        /// <summary>
        /// Takes no lock itself; calling it directly bypasses the locks the two wrappers hold
        /// around the same file.
        /// </summary>
        public static void WriteLog(string fileName, string url, string parm, string result)
        {
            string path = null;
            // When the base directory ends in bin, the bin part of the path is replaced by Log, so
            // logs are not written inside bin.
            if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
            {
                path = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
            }
            else
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }
            path = Path.Combine(path, "Lazada");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            var file = Path.Combine(path, fileName);
            var writeStr = JsonConvert.SerializeObject(new
            {
                date = DateTime.Now.ToString("u"),
                url = url,
                parm = parm,
                result = result
            });
            writeStr += Environment.NewLine;
            File.AppendAllText(file, writeStr);
        }
    }
}
