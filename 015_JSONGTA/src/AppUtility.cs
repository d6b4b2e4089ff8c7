using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Diagnostics;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System.Collections.Concurrent;
using System.Management;
using System.Net;
using System.Web;
using System.Web.Security;

namespace JSON.GTA
{
    /// <summary>
    /// Shared helpers. The static constructor runs on first use of any member and creates every
    /// folder below. Any file-system failure there surfaces as TypeInitializationException on every
    /// later access to the class.
    /// </summary>
    public static class AppUtility
    {
        #region Path Structure
        public const string MsOrderPageSizeFileName = "MsPageCount.txt";
        public const string SettingForDefaultBrowser = "DefaultBrowser.txt";
        /// <summary>
        /// 是否需要显示备注小红旗设置
        /// </summary>
        public const string IsShowMarkSetting = "IsShopMarkSetting.txt";
        /// <summary>
        /// 库存预警设置
        /// </summary>
        public const string InventoryWarningSetting = "InventoryWarning";
        /// <summary>
        /// 选择物流商设置
        /// </summary>
        public const string LogisticsSetter = "LogisticsSetter.xml";
        /// <summary>
        /// 是否自动归档部分订单
        /// </summary>
        public const string IsArchiveEndOrder = "IsArchiveEndOrder";
        /// <summary>
        /// 店铺记录文件名
        /// </summary>
        public const string SelectShopsRecord = "SelectShopsRecord";
        /// <summary>
        /// 是否自动生产速卖通商品sku
        /// </summary>
        public const string IsAutoSmtProductSku = "IsAutoSmtProductSku";

        /// <summary>
        /// 高级设置
        /// </summary>
        public const string HighSetter = "HighSetter";
        /// <summary>
        /// 菜单背景色
        /// </summary>
        public const string WindowBackgroundColorPath = "WindowBackgroundColor.txt";

        static AppUtility()
        {
            // ExecPath must be assigned first, because every path below is built from it; a host
            // without a managed entry assembly (a test runner) uses this library's folder. The
            // Brands and MessageCustomCategory folders also need SettingsPath assigned before
            // them.
            ExecFile = (Assembly.GetEntryAssembly() ?? typeof(AppUtility).Assembly).Location;
            ExecPath = Path.GetDirectoryName(ExecFile);

            MsOrderPath = Path.Combine(ExecPath, "MsOrderTemplate");

            if (!Directory.Exists(MsOrderPath))
            {
                Directory.CreateDirectory(MsOrderPath);
            }

            DataPath = Path.Combine(ExecPath, "Data");

            if (!Directory.Exists(DataPath))
            {
                Directory.CreateDirectory(DataPath);
            }

            CaiNiaoTemplatePath = Path.Combine(ExecPath, "CaiNiao");

            if (!Directory.Exists(CaiNiaoTemplatePath))
            {
                Directory.CreateDirectory(CaiNiaoTemplatePath);
            }
            DownloadPath = Path.Combine(ExecPath, "Download");

            if (!Directory.Exists(DownloadPath))
            {
                Directory.CreateDirectory(DownloadPath);
            }
            SettingsPath = Path.Combine(ExecPath, "Settings");

            if (!Directory.Exists(SettingsPath))
            {
                Directory.CreateDirectory(SettingsPath);
            }

            SettingsBrandPath = Path.Combine(SettingsPath, "Brands");

            if (!Directory.Exists(SettingsBrandPath))
            {
                Directory.CreateDirectory(SettingsBrandPath);
            }
            MessageCustomCategoryPath = Path.Combine(SettingsPath, "MessageCustomCategory");
            if (!Directory.Exists(MessageCustomCategoryPath))
            {
                Directory.CreateDirectory(MessageCustomCategoryPath);
            }
            // There is one log folder per month, fixed when the class is first used. A process
            // that stays open past a month change keeps writing into the earlier month's folder.
            LogPath = Path.Combine(ExecPath, "Log", DateTime.Now.ToString("yyyyMM"));

            if (!Directory.Exists(LogPath))
            {
                Directory.CreateDirectory(LogPath);
            }
            UploadOssLoadPath = Path.Combine(ExecPath, "OssPath");
            if (!Directory.Exists(UploadOssLoadPath))
            {
                Directory.CreateDirectory(UploadOssLoadPath);
            }

            // Only the two subfolders are created explicitly. CreateDirectory makes the missing
            // _temp parent along with them.
            string tempPath = Path.Combine(ExecPath, "_temp");

            Temp_Images = Path.Combine(tempPath, "Temp_Images");
            if (!Directory.Exists(Temp_Images))
            {
                Directory.CreateDirectory(Temp_Images);
            }

            Temp_Pdfs = Path.Combine(tempPath, "Temp_Pdfs");
            if (!Directory.Exists(Temp_Pdfs))
            {
                Directory.CreateDirectory(Temp_Pdfs);
            }

        }

        public static string Temp_Pdfs { get; private set; }
        public static string Temp_Images { get; private set; }
        public static string ExecFile { get; private set; }
        public static string ExecPath { get; private set; }
        public static string MsOrderPath { get; private set; }
        public static string DataPath { get; private set; }
        public static string CaiNiaoTemplatePath { get; private set; }
        public static string DownloadPath { get; private set; }
        public static string SettingsPath { get; private set; }
        public static string LogPath { get; private set; }

        public static string UploadOssLoadPath { get; private set; }
        public static string SettingsBrandPath { get; private set; }

        public static string MessageCustomCategoryPath { get; private set; }
        #endregion


        #region Setting File

        /// <summary>
        /// Returns the whole file as text, or an empty string when the file does not exist, so
        /// callers cannot tell a missing file from an empty one.
        /// </summary>
        public static string ReadForSetting(string fileName)
        {
            string fileFullPath = Path.Combine(SettingsPath, fileName);

            if (File.Exists(fileFullPath))
            {
                return File.ReadAllText(fileFullPath);
            }

            return string.Empty;
        }

        /// <summary>
        /// Both branches create or overwrite the file, and null content leaves an empty file.
        /// </summary>
        public static void SaveForSetting(string fileName, string content)
        {
            string fileFullPath = Path.Combine(SettingsPath, fileName);

            if (content != null)
            {
                File.WriteAllText(fileFullPath, content);
            }
            else
            {
                File.WriteAllText(fileFullPath, null);
            }
        }
        /// <summary>
        /// 读取文本文件
        /// </summary>
        /// <param name="fullFileName"></param>输入文件文件夹的全称
        /// <returns></returns>返回list集合
        public static string[] ReadFileForTxt(string fullFileName)
        {
            // A missing file gives null and a read failure gives an empty array, so callers must
            // handle both.
            try
            {
                if (File.Exists(fullFileName))
                {
                    string[] arr = File.ReadAllLines(fullFileName);
                    return arr;
                }
                return null;
            }
            catch (Exception)
            {

            }
            return new string[0];
        }

        /// <summary>
        /// 写入txt文件
        /// </summary>
        /// <param name="fullFileName">文件名</param>
        /// <param name="content"></param>
        public static void SaveFileForTxt(string fullFileName,string[] content)
        {
            File.WriteAllLines(fullFileName, content);
        }
        /// <summary>
        /// 读取字典文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ReadDictionaryForSetting(string fileName)
        {

            // The file lives under the Settings folder, and fileName is used as given, with no
            // extension added.
            string key = Path.Combine(SettingsPath, fileName);

            Dictionary<string, string> datas = new Dictionary<string, string>();

            if (File.Exists(key))
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(key);

                    // Only Item elements with a non-blank Key are kept, and a repeated Key keeps
                    // the last Value. Load and parse errors are swallowed, so a broken file reads
                    // as an empty dictionary, and an error partway through keeps the items read so
                    // far.
                    XmlNodeList xItems = xdoc.DocumentElement.GetElementsByTagName("Item");

                    foreach (XmlNode xItem in xItems)
                    {
                        string k = xItem.GetAttributeValue("Key");

                        if (!string.IsNullOrWhiteSpace(k))
                        {
                            datas[k] = xItem.GetAttributeValue("Value");
                        }
                    }
                }
                catch
                {

                }
            }

            return datas;
        }
        public static bool SaveDictionaryForSetting(string fileName, Dictionary<string, string> datas)
        {

            // Overwrites the whole file with one Item per pair under an Items root. Any failure,
            // including a null dictionary, returns false instead of throwing.
            string key = Path.Combine(SettingsPath, fileName);

            try
            {
                using (XmlWriter writer = XmlWriter.Create(key))
                {
                    writer.WriteStartElement("Items");

                    foreach (var pair in datas)
                    {
                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString("Key", pair.Key);
                        writer.WriteAttributeString("Value", pair.Value);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Settings kept this way are stored as key plus ".settings" in the Settings folder.
        /// IsFileExist must build the same name.
        /// </summary>
        public static string GetSettingFileName(string key)
        {
            return Path.Combine(SettingsPath, key + ".settings");
        }

        public static bool IsFileExist(string key)
        {
            return File.Exists(Path.Combine(SettingsPath, key + ".settings"));
        }
        #endregion
        public static void Restart()
        {

            // Starts a second instance with a flag. This process is not closed here, so the caller
            // has to exit it.
            Process.Start(ExecFile, "-RestartSoftNoConfirm");

        }
        public static string WriteLog(string prefix, Exception ex)
        {
            return WriteLog(prefix, ex.ToDetail());
        }

        /// <summary>
        /// Walks the InnerException chain outermost first, writing the message and stack trace of
        /// each. Messages about missing files, manifests or methods get an extra bold HTML line
        /// ahead of them.
        /// </summary>
        public static string ToDetail(this Exception ex)
        {
            StringBuilder builder = new StringBuilder();

            for (Exception error = ex; error != null; error = error.InnerException)
            {
                string typedMsg = string.Empty;

                if (error.Message.IndexOf("系统找不到指定的文件") > -1
                    || error.Message.IndexOf("The module was expected to contain an assembly manifest") > -1
                    || error.Message.IndexOf("Method not found") > -1
                    || error.Message.IndexOf("找不到方法") > -1
                 )
                {
                    typedMsg = string.Format("<b>软件缺少重要文件，请联系QQ客服：800000001；或至官网重新下载安装：www.software-site.example</b>");
                }

                if (!string.IsNullOrWhiteSpace(typedMsg))
                {
                    builder.AppendLine(typedMsg);
                }

                builder.AppendLine(error.Message);
                builder.AppendLine(error.StackTrace);
                builder.AppendLine();
            }

            return builder.ToString();
        }

        public static string WriteLog(string prefix, string content)
        {
            // The 16-character random suffix keeps logs with the same prefix from overwriting each
            // other. The full path is returned to the caller.
            string file = Path.Combine(LogPath, prefix + '_' + StringUtility.BuildRandomString(16) + ".txt");

            File.WriteAllText(file, content);

            return file;
        }

        /// <summary>
        /// Throws HijackedException when an HTML response body contains the marker host. The
        /// content type must equal "text/html" ignoring case, so "text/html; charset=utf-8" does
        /// not match.
        /// </summary>
        public static void CheckIsHijacked(this WebResponse response)
        {
            if (string.Compare(response.ContentType, "text/html", true) == 0
                && RequestHelper.GetResponseString(response).IndexOf("lnk0.com", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                throw new HijackedException();
            }
        }
        /// <summary>
        /// Creates configPath and its Data subfolder and returns the path of Data\Guid.txt inside it.
        /// </summary>
        public static string GetConfigPath(string configPath)
        {
            if (!Directory.Exists(Path.Combine(configPath, "Data")))
                Directory.CreateDirectory(Path.Combine(configPath, "Data"));

            return Path.Combine(configPath, "Data", "Guid.txt");
        }
        /// <summary>
        /// Builds a per-installation shop identity: the lowercase 32-hex-digit MD5 of the seed text
        /// in Platforms\Ali\Data\Guid.txt, a slash and the shop's ToString(). A null shop
        /// contributes nothing after the slash. The seed is written once and then reused, so
        /// deleting or blanking the file changes every identity this method returns.
        /// </summary>
        public static string CurrentShopTransform(OnlineShop _currentShop)
        {
            string path = Path.Combine(ExecPath, "Platforms", "Ali");

            var isExist = File.Exists(Path.Combine(path, "Data", "Guid.txt"));

            if (!isExist)
            {
                // The seed is the current local time in the current culture's format. Only its
                // persistence matters, not its content.
                string dentity = DateTime.Now.ToString();
                File.WriteAllText(GetConfigPath(path), dentity);
                return FormsAuthentication.HashPasswordForStoringInConfigFile(dentity + "/" + _currentShop?.ToString(), "MD5").ToLower();
            }

            var readText = File.ReadAllText(GetConfigPath(path));

            // A blank or whitespace-only seed file is treated like a missing one and rewritten.
            if (string.IsNullOrWhiteSpace(readText))
            {
                string dentity = DateTime.Now.ToString();
                File.WriteAllText(GetConfigPath(path), dentity);
                return FormsAuthentication.HashPasswordForStoringInConfigFile(dentity + "/" + _currentShop?.ToString(), "MD5").ToLower();
            }

            return FormsAuthentication.HashPasswordForStoringInConfigFile(readText + "/" + _currentShop?.ToString(), "MD5").ToLower();
        }

        /// <summary>
        /// Takes the MAC of the first IP-enabled adapter in the order WMI enumerates them. Returns
        /// an empty string if no adapter is enabled, and "unknow" on any WMI error.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                string mac = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                return mac;
            }
            catch
            {
                return "unknow";
            }
        }
    }
}
