/*
 * Appends request records to a log folder next to the application, one JSON object per line.
 * General records and success records go to separate daily files, and each kind is written under
 * its own lock.
 */
using System;
using Newtonsoft.Json;
using System.IO;

namespace MS.Shopify.Sdk
{
    public class Log
    {
         public static void WriteLog(string url, string parm, string result)
        {
            lock (_lock)
            {
                // The file name is the local date, so each day gets a fresh file.
                WriteLog(DateTime.Now.ToString("yyyy-MM-dd") + ".log", url, parm, result);
            }
        }

        public static void WriteSuccessLog(string url, string parm, string result)
        {
            lock (_lockSuccess)
            {
                // Success records use a separate lock and file, so they never wait on general
                // records.
                WriteLog("success" + DateTime.Now.ToString("yyyy-MM-dd") + ".log", url, parm, result);
            }
        }

        public static void WriteLog(string fileName, string url, string parm, string result)
        {

            string filepath;

            // A base directory ending in bin puts the logs under Log in place of bin; otherwise
            // Log is placed under the base directory.
            if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
            {
                filepath = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
            }
            else
            {
                filepath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }
          
            filepath = System.IO.Path.Combine(filepath, "Shopify");

            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string path = System.IO.Path.Combine(filepath, fileName);
            // CreatedDate uses the universal sortable format, and the newline added next keeps one
            // record per line.
            var json = JsonConvert.SerializeObject(new { CreatedDate = DateTime.Now.ToString("u"), Url = url, Parm = parm, Result = result });

            json += Environment.NewLine;
            System.IO.File.AppendAllText(path, json);
        }

        private static object _lock = new object();
        private static object _lockSuccess = new object();


    }
}
