/*
 * Holds shared static state and utilities for this logistics module: service URL templates, the
 * client account check, request timestamps and MD5 signatures, and error text for server result
 * codes. DomainNames must be filled before GetDomainUrls is used, because each URL template is
 * expanded once per domain. Small text files keep settings between runs: the batch-number choice
 * under ConfigPath and an upload flag at path, which Writes also copies into IsUpload.
 */
namespace JSON.GTA.Logistics.CydaTix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml.Serialization;
    using JSON.GTA.Utilities;
    using ControlLibrary;

    public static class Helper
    {
        #region 静态默认值
        /// <summary>
        /// Settings folder next to the running assembly; SetNumberWay creates it on first write.
        /// </summary>
        public static readonly string ConfigPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CydaTix");
        /// <summary>
        /// Each template takes the host in slot {0}; printTypeUri also takes a random value in {1}.
        /// </summary>
        public static readonly string doApp = "http://{0}/cgi-bin/EmsData.dll?DoApp";
        public static readonly string printTypeUri = "http://{0}/cgi-bin/GInfo.dll?ajxEmsQueryPDFLabel&r={1}";
        public static readonly string doApi = "http://{0}/cgi-bin/EmsData.dll?DoApi";
        public static readonly string printTypeUri2 = "http://{0}/cgi-bin/GInfo.dll?DoApi";
        #endregion

        public static bool IsEUB = false;
        #region 国际E邮宝是否已经上传属性
        /// <summary>
        /// File read by GetReadLine and written by Writes.
        /// </summary>
        public static string path = System.IO.Path.Combine(AppUtility.ExecPath, "Logistics", "IsUpload.txt");
        #endregion
        /// <summary>
        /// The Unix epoch, 1970-01-01 00:00 UTC, so for UTC now the timestamp is true epoch
        /// milliseconds.
        /// </summary>
        private static readonly DateTime _startDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// List of hosts the templates are formatted with; the order sets the order in which
        /// callers try the URLs.
        /// </summary>
        public static List<string> DomainNames = null;

        public static LogisticsCompany Company { get; set; }

        /// <summary>
        /// 获取客户账号
        /// </summary>
        /// <returns></returns>
        public static string[] GetClientAccount()
        {
            string[] values = LogisticsClientHelper.Read(LogisticsCompany.CydaTix);
            if (values != null && values.Length == 2 && !string.IsNullOrWhiteSpace(values[0]) && !string.IsNullOrWhiteSpace(values[1])) return values;
            return null;
        }

        /// <summary>
        /// Milliseconds since the Unix epoch, cast down to a whole number; for example one second
        /// after the epoch gives 1000.
        /// </summary>
        public static long ToTimestamp()
        {
            return (long)(DateTime.UtcNow - _startDate).TotalMilliseconds;
        }
        /// <summary>
        /// Maps a server result code passed as text to a readable Chinese message; any code not
        /// listed, including a null code, gives the generic unknown-error text.
        /// </summary>
        public static string GetErrorMessage(string biaoji)
        {
            switch (biaoji)
            {
                case "0": return "没有结果或零处理";
                case "-1": return "唯一性字段值重复，操作失败";
                case "-2": return "记录不存在，操作失败";
                case "-3": return "未提供必须的请求参数，操作失败";
                case "-4": return "请求不支持，版本错误或请求未实现";
                case "-7": return "安全效验失败，不是配置的IP或数字签名错误";
                case "-8": return "未获授权";
                case "-9": return "EMSDate.dll程序错误，通常为数据库查询失败";
                case "-14": return "未提供快递类别(cEmsKind)";
                case "-15": return "未定义快递类别的转单获取";
                case "-710": return "iCID错误，未提供或小于1";
                case "-711": return "iCID错误，客户不存在";
                case "-720": return "TimeStamp 错误，超出了同步阈值";
                case "-730": return "MD5 错误，长度不是32字符";
                case "-731": return "MD5 错误，不匹配";
                default: return "未知错误";
            }
        }

        /// <summary>
        /// The input is trimmed before hashing. Each byte becomes lowercase hex padded to two
        /// digits (byte 10 gives "0a"), so the result is always 32 characters.
        /// </summary>
        public static string GenMD5(string data, Encoding encoding)
        {
            byte[] srcBytes = encoding.GetBytes(data.Trim());
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] destBytes = md5.ComputeHash(srcBytes);
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < destBytes.Length; i++)
            {
                builder.Append(destBytes[i].ToString("x").PadLeft(2, '0'));
            }
            return builder.ToString();
        }

        /// <summary>
        /// True when an account is already stored; otherwise the result of the account input window
        /// decides.
        /// </summary>
        public static bool ValidationLogin()
        {
            if (GetClientAccount() == null)
            {
                return InputClientAccount.ShowWindow();
            }
            return true;
        }

        /// <summary>
        /// Asks before opening; if the system cannot start a program for the file, the exception is
        /// caught and shown as a message.
        /// </summary>
        public static void Open(string fileName)
        {
            if (MessageBoxHelper.ConfirmYesNo("是否打开当前文档？"))
            {
                try
                {
                    System.Diagnostics.Process.Start(fileName);
                }
                catch
                {
                    MessageBoxHelper.ShowMessage(string.Format("无法打开文件：{0}，请检查是否安装相关软件", fileName));
                }
            }
        }

        #region 返回批次号方式
        /// <summary>
        /// 本地存储批次号方式
        /// </summary>
        /// <returns></returns>
        public static string GetNumberWay()
        {
            // A missing file gives an empty string, which the view model fails to parse and so
            // falls back to its default.
            string file = System.IO.Path.Combine(ConfigPath, "NumberWays.txt");
            if (System.IO.File.Exists(file)) return System.IO.File.ReadAllText(file);
            return string.Empty;
        }

        /// <summary>
        /// 保存批次号方式
        /// </summary>
        /// <param name="numberWay"></param>
        public static void SetNumberWay(string numberWay)
        {
            try
            {
                if (!System.IO.Directory.Exists(Helper.ConfigPath))
                {
                    System.IO.Directory.CreateDirectory(ConfigPath);
                }
                System.IO.File.WriteAllText(System.IO.Path.Combine(ConfigPath, "NumberWays.txt"), numberWay);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion


        /// <summary>
        /// Returns one URL per domain in DomainNames order, or null for an unknown template name.
        /// For printTypeUri every URL gets a fresh random double as its r value. DomainNames must
        /// not be null.
        /// </summary>
        public static List<string> GetDomainUrls(string name)
        {
            var l = new List<string>();
            switch (name)
            {
                case "doApp":
                    foreach (var domain in DomainNames)
                    {
                        l.Add(string.Format(doApp, domain));
                    }
                    break;
                case "printTypeUri":
                    var r = new Random();
                    foreach (var domain in DomainNames)
                    {
                        l.Add(string.Format(printTypeUri, domain, r.NextDouble()));
                    }
                    break;
                case "doApi":
                    foreach (var domain in DomainNames)
                    {
                        l.Add(string.Format(doApi, domain));
                    }
                    break;
                case "printTypeUri2":
                    foreach (var domain in DomainNames)
                    {
                        l.Add(string.Format(printTypeUri2, domain));
                    }
                    break;
                default:
                    return null;
            }
            return l;
        }
        #region 获取是否已经上传
        public static string GetReadLine()
        {
            try
            {
                // Exceptions from reading, such as a missing file, go to the caller.
                return System.IO.File.ReadAllText(path);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        public static string LogisticsName = null;

        #region 设置是否已经上传
        /// <summary>
        /// The file is written before parsing, so text other than true or false (case ignored) is
        /// still saved, and then bool.Parse throws without changing IsUpload.
        /// </summary>
        public static void Writes(string content)
        {
            System.IO.File.WriteAllText(path, content);
            IsUpload = bool.Parse(content);
        }
        public static bool IsUpload { get; set; }
        #endregion
    }
}
