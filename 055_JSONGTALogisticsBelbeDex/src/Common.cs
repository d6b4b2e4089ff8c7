using System;
using System.Configuration;
using System.IO;
using System.Runtime.CompilerServices;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.BelbeDex
{
    /// <summary>
    /// The plug-in's saved account, saved choices and carrier address.
    /// </summary>
    public static class Common
    {
        static readonly string ConfigFolder = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");

        /// <summary>
        /// The file that keeps the order window's "upload" flag.
        /// </summary>
        public static readonly string path = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting", "BelbeDexUpload.config");

        /// <summary>
        /// The saved partner id and check word; company 0 means the order window's company. Null when none is saved.
        /// </summary>
        public static string[] GetAccount(LogisticsCompany company)
        {
            try
            {
                return LogisticsClientHelper.Read(company == 0 ? WindowCompany() : company);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The order window's company, read apart so that reading a given company's account does not load the window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LogisticsCompany WindowCompany()
        {
            return MainWindow.Company;
        }

        public static void SetAccount(string partnerId, string checkWord)
        {
            LogisticsClientHelper.Save(WindowCompany(), new[] { partnerId, checkWord });
        }

        public static bool CheckAccount(LogisticsCompany company)
        {
            var strs = GetAccount(company);
            return strs != null && strs.Length >= 2;
        }

        /// <summary>
        /// A saved choice by name, or null.
        /// </summary>
        public static string[] Read(string name)
        {
            var file = Path.Combine(ConfigFolder, name + ".config");
            return File.Exists(file) ? File.ReadAllLines(file) : null;
        }

        public static void Save(string name, string[] values)
        {
            Directory.CreateDirectory(ConfigFolder);
            File.WriteAllLines(Path.Combine(ConfigFolder, name + ".config"), values);
        }

        public static string GetReadLine()
        {
            return File.ReadAllLines(path)[0];
        }

        public static void Writes(string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// The carrier's order interface, "{0}" taking the method name. The code names no address: appSettings
        /// "BelbeDex:Host" (the site root, ending in "/") gives it; unset, the request fails with a message saying so.
        /// </summary>
        public static string GetSubmitUri(LogisticsCompany company)
        {
            var host = ConfigurationManager.AppSettings["BelbeDex:Host"];
            if (string.IsNullOrEmpty(host))
            {
                throw new Exception("未设置物流服务地址 (BelbeDex:Host)");
            }
            return host + "PostOrderInterface?method={0}";
        }
    }
}
