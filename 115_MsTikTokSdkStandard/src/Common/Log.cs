/*
 * Appends one JSON line per request to daily files in a TikTok folder under a Log directory.
 * Errors and successes go to separate files, each guarded by its own lock. Any access_token value
 * in the URL is masked before writing.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Common
{
    public class Log
    {
        private static readonly object _lock = new object();
        private static object _lockSuccess = new object();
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
        /// Does the actual write; the two wrappers above take their lock before calling it.
        /// </summary>
        public static void WriteLog(string fileName, string url, string parm, string result)
        {
            string logDir = null;
            // When the base directory ends in "bin", every "bin" in the path becomes "Log", e.g.
            // /srv/app/bin gives /srv/app/Log; otherwise Log is made a subfolder of the base
            // directory.
            if (AppDomain.CurrentDomain.BaseDirectory.EndsWith("bin"))
            { 
                logDir = AppDomain.CurrentDomain.BaseDirectory.Replace("bin", "Log");
            }
            else
            {
                logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            }
            logDir = Path.Combine(logDir, "TikTok");
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }
            string filePath = Path.Combine(logDir, fileName);
            // Masks the value up to the next &, e.g. ?access_token=abc&x=1 becomes
            // ?access_token=***&x=1.
            string safeUrl = url == null ? null : Regex.Replace(url, "(access_token=)[^&]*", "$1***", RegexOptions.IgnoreCase);
            var resultObj = new { timestamp = DateTime.Now.ToString("u"), url = safeUrl, request = parm, response=result };
            string json = JsonConvert.SerializeObject(resultObj);
            // Each entry ends with a newline, so the file holds one JSON object per line.
            json += Environment.NewLine;
            File.AppendAllText(filePath, json);
        }
    }
}
