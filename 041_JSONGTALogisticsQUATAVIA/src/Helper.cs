/*
 * Shared static helpers for one carrier plugin, keyed by the static Company field. Company must be
 * set before any config or address call, because it names the per-company files. Credentials are a
 * two-line text file under Logistics/Config, holding the account and then the secret;
 * CusIdAndToken reads it, and ValidationLogin opens the login dialog when the file is missing or
 * malformed. The class also loads a postcode-to-area table from an Excel workbook beside the
 * assembly, builds lowercase MD5 hex signatures, stores the shipper address as JSON under
 * Logistics/Setting, and lets appSettings redirect the fixed service hosts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using JSON.GTA.Entity;
using JSON.GTA.Logistics.QUATAVIA.Properties;
using JSON.GTA.Utilities;
using NPOI.HSSF.UserModel;

namespace JSON.GTA.Logistics.QUATAVIA
{
    /// <summary>
    /// 帮助类
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// 公司
        /// </summary>
        public static LogisticsCompany Company;

        /// <summary>
        /// Returns every line of the company's config file, or null when it can't be read; callers
        /// use element 0 as the account and element 1 as the secret.
        /// </summary>
        public static string[] CusIdAndToken()
        {
            return Read(Company);
        }

        /// <summary>
        /// Returns true at once only when exactly two non-blank lines exist; otherwise the result
        /// is whether the login dialog closed with OK, and that dialog also saves the entered
        /// values.
        /// </summary>
        public static bool ValidationLogin()
        {
            string[] datas = Helper.CusIdAndToken();
            if (datas == null
                || datas.Length != 2
                || string.IsNullOrWhiteSpace(datas[0])
                || string.IsNullOrWhiteSpace(datas[1]))
            {
                return LoginWindow.ShowWindow();
            }
            return true;
        }

        /// <summary>
        /// 城市数据文件
        /// </summary>
        /// <returns></returns>
        public static string GetdataExcel()
        {
            // The workbook is looked up in the folder of the executing assembly, not in the
            // working directory.
            dir = GetDirectoryName();
            return Path.Combine(dir, "City_RUS.xls");
        }

        public static string GetPostAreaExcel()
        {
            dir = GetDirectoryName();
            return Path.Combine(dir, "Post_Area.xls");
        }

        static string dir = string.Empty;
        private static string GetDirectoryName()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        #region

        /// <summary>
        /// Case-sensitive match of userKey against every entry of QUATAVIAKeys; the scan never
        /// stops early, and a null or unmatched key gives false.
        /// </summary>
        public static bool MathQUATAVIA_Key(string userKey)
        {
            bool ret = false;

            QUATAVIAKeys.ToList().ForEach(t =>
            {
                if (t == userKey)
                { ret = true; }
            });
            return ret;
        }

        /// <summary>
        /// Rebuilds PostAreaDic from the first four sheets, where the area is the sheet index plus
        /// one, so sheet 0 gives area 1. A missing workbook leaves the dictionary empty.
        /// </summary>
        private static void GetPostAreaDic()
        {
            PostAreaDic.Clear();
            string strFile = GetPostAreaExcel();

            if (File.Exists(strFile))
            {
                using (System.IO.Stream stream = new System.IO.FileStream(strFile, System.IO.FileMode.Open))
                {
                    var hssfworkbook = new HSSFWorkbook(stream);
                    for (int i = 0; i < 4; i++)
                    {
                        var sheet = hssfworkbook.GetSheetAt(i);
                        // Row 0 is skipped as a header; column 1 holds the postcode as a number.
                        for (int j = 1; j <= sheet.LastRowNum; j++)
                        {
                            // Rows that throw, such as a missing row, a missing cell or a
                            // non-numeric cell, are skipped silently.
                            try
                            {
                                double post = sheet.GetRow(j).GetCell(1).NumericCellValue;
                                // The first value below 100000 ends that sheet: 101000 is kept,
                                // but 99999 stops the loop, and later rows of that sheet are not
                                // read.
                                if (post < 100000)
                                {
                                    break;
                                }

                                // A postcode already seen keeps the area of the earlier sheet.
                                if (post > 0 && !PostAreaDic.ContainsKey(post))
                                {
                                    PostAreaDic.Add(post, i + 1);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }

        }

        public static void GetRusCitiesPostcode()
        {
            try
            {
                GetPostAreaDic();

            }
            catch (Exception ex)
            {
                // Rethrowing as a plain Exception keeps only the message; the original exception
                // type and stack trace do not reach callers.
                throw new Exception(ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// UTC 时间字符串
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string DateUtcTostring(DateTime date)
        {
            // Only the date part is written, as year-month-day; the value is not converted, so
            // callers pass DateTime.UtcNow themselves.
            return date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 生成 MD5码
        /// </summary>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string GenMD5(string data, Encoding encoding)
        {
            byte[] buffer = encoding.GetBytes(data);
            //产生一个MD5码的服务保护对象
            MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
            //产生MD5码
            byte[] bytes = mD5CryptoServiceProvider.ComputeHash(buffer);
            StringBuilder md5builder = new StringBuilder();
            // Each byte becomes two lowercase hex digits, so 0x0A yields "0a" and the 16-byte hash
            // gives a 32-character string.
            for (int i = 0; i < bytes.Length; i++)
            {
                //字节to十六进制的字符串转化
                md5builder.Append(bytes[i].ToString("x").PadLeft(2, '0'));
            }
            return md5builder.ToString();
        }

        /// <summary>
        /// 获取配置文件
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        public static string[] Read(LogisticsCompany company)
        {
            try
            {
                // Any failure, such as a missing file, is swallowed and returned as null.
                return File.ReadAllLines(GetConfigFile(company));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取配置文件
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        private static string GetConfigFile(LogisticsCompany company)
        {
            // The file name is the enum value's name followed by ".config".
            return Path.Combine(GetConfigPath(), company + ".config");
        }

        public static string GetConfigPath()
        {
            string configPath = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            // The folder is created on demand, so Read and Save do not fail because the directory
            // is missing.
            if (!Directory.Exists(configPath))
            {
                Directory.CreateDirectory(configPath);
            }
            return configPath;
        }

        /// <summary>
        /// 保存配置信息
        /// </summary>
        /// <param name="datas"></param>
        public static void Save(LogisticsCompany company, params string[] datas)
        {
            // Overwrites the whole file with one line per value; the login window passes the
            // account and then the password, matching the indexes readers use.
            File.WriteAllLines(GetConfigFile(company), datas);
        }

        /// <summary>
        /// 发件地址保存位置
        /// </summary>
        public static string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");

        public static SendAddressInfo ReadAddess()
        {

            // The file name joins the company name with ShipperAddess.json, so each company keeps
            // its own shipper address.
            return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + @"\" + Helper.Company.ToString() + "ShipperAddess.json", SerializeType.Json);


        }

        public static bool WriteAddess(SendAddressInfo info)
        {
            try
            {
                SerializeHelper.Serialize<SendAddressInfo>(info, SaveUrl + @"\" + Helper.Company.ToString() + "ShipperAddess.json", SerializeType.Json);
                return true;
            }
            catch (Exception ex)
            {

                // Success returns true; a failure is rethrown rather than returned as false.
                throw new Exception(ex.Message);
            }
        }
        public static string[] QUATAVIAKeys = new string[] {"KEY_PLACEHOLDER_01",
        "KEY_PLACEHOLDER_02",
    "KEY_PLACEHOLDER_03",
"KEY_PLACEHOLDER_04",
"KEY_PLACEHOLDER_05",
    "KEY_PLACEHOLDER_06",
  "KEY_PLACEHOLDER_07",
    "KEY_PLACEHOLDER_08",
    "KEY_PLACEHOLDER_09",
    "KEY_PLACEHOLDER_10"};
        public static readonly QUATAVIABusiness[] CDEKBusinesses = new QUATAVIABusiness[0];

        /// <summary>
        /// Resolved once, when the class is first used, so later appSettings changes are not picked
        /// up.
        /// </summary>
        public static readonly string SubmitUrl = HostUri("https://int.cdek-express.cn/api/v1/waybill/create");

        public static readonly string PrintUrl = HostUri("https://www.edostavka.ru/orders_print.php");

        /// <summary>
        /// The address with its fixed carrier host replaced by appSettings "QUATAVIA:&lt;host&gt;"
        /// (a scheme and host, e.g. http://127.0.0.1:8080) when that is set.
        /// </summary>
        public static string HostUri(string uri)
        {
            var fixedUri = new Uri(uri);
            var host = System.Configuration.ConfigurationManager.AppSettings["QUATAVIA:" + fixedUri.Host];
            // PathAndQuery already starts with a slash, so one trailing slash on the setting is
            // trimmed; an empty or absent setting returns the input unchanged.
            return string.IsNullOrEmpty(host) ? uri : host.TrimEnd('/') + fixedUri.PathAndQuery;
        }

        /// <summary>
        /// Maps a postcode to an area from 1 to 4; it is filled only by GetPostAreaDic and shared
        /// by all callers.
        /// </summary>
        public static Dictionary<double, int> PostAreaDic = new Dictionary<double, int>();
    }
}
