using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace JSON.GTA.Logistics.QFH
{
    public static class Helper
    {
        public static readonly string Url;
        static Helper()
        {
            Url = string.Empty;
            if (LogisticsHelper.IsSandBox())
            {
                Url = "http://jyzs.qfh56.com:9696/api";
            }
            else
            {
                Url = "http://jyzs.qfh56.com:9696/api";
            }
        }
        public static string[] GetAccountPwd()
        {
            var tmp = LogisticsClientHelper.Read(LogisticsCompany.QFH);
            if (tmp == null) { return null; }
            return tmp.Select(o => { return o.Trim(); }).ToArray();
        }
        public static bool ValidationLogin()
        {
            var tmp = LogisticsClientHelper.Read(LogisticsCompany.QFH);
            if (tmp != null && tmp.Length == 1 && !string.IsNullOrWhiteSpace(tmp[0])) { return true; }
            return LoginWindow.ShowWindow();
        }

        /// <summary>        
        /// 字符串的MD5加密        
        /// </summary>        
        public static string GetStrMd5(string ConvertString)
        {
            string strResult = ConvertString.Trim();
            string newStrResult = "";
            byte[] b = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strResult));
            for (int i = 0; i < b.Length; i++)
            {
                newStrResult += b[i].ToString("X2");
            }
            return newStrResult;
        }
    }
}
