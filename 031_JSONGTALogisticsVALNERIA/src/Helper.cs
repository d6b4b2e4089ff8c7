using System;
using System.Windows;

namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// 帮助类
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// 当前物流公司
        /// </summary>
        static public LogisticsCompany Company { get; set; }
        /// <summary>
        /// 得到授权码及账号密码
        /// </summary>
        /// <returns></returns>
        static public string[] GetCusPas()
        {
            // Credentials are stored per company, keyed by the static Company set by the
            // VALNERIALogistics constructor.
            return LogisticsClientHelper.Read(Helper.Company);
        }

        static public bool ValidationLogin()
        {
            string[] accountInfos = GetCusPas();
            // A usable login is exactly one non-blank entry, the API key. Anything else opens the
            // login window and returns its result.
            if (accountInfos != null && accountInfos.Length == 1 && !string.IsNullOrWhiteSpace(accountInfos[0]))
            {
                return true;
            }
            else
            {
               return LoginWindow.ShowWindow();
            }
        }
        /// <summary>
        /// 转化成Base64
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        static public string Base64(string json)
        {
            // The text is encoded as UTF-8 bytes and then Base64. For example, "{}" becomes
            // "e30=".
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));
        }

        /// <summary>
        /// The warehouse service's create-order request is in no file: no method or field of it is known.
        /// </summary>
        static public void CreateOrder(Order order)
        {
            throw new NotSupportedException("VALNERIA 仓储服务的创建运单接口(方法与字段)不在任何文件中，无法提交运单");
        }

        /// <summary>
        /// appSettings "VALNERIA:Host" gives the service address in place of the fixed ones.
        /// </summary>
        static public string GetSubUri()
        {
            var host = System.Configuration.ConfigurationManager.AppSettings["VALNERIA:Host"];
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            // The sandbox address is used only when no configured host is set; otherwise the
            // production address is used.
            if (LogisticsHelper.IsSandBox())
            {
                return "http://203.0.113.10:8082/webservice/WOMSService.asmx/ServiceInterfaceUTF8 ";
            }
            return "http://bfywoms.rtb56.com/webservice/WOMSService.asmx/ServiceInterfaceUTF8 ";

        }

    }
}
