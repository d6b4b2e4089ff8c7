using System;
using System.Collections.Generic;
using System.Configuration;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.TELBEDEX
{
    /// <summary>
    /// The account (the access token, kept under LogisticsCompany.TELBEDEX), the service address and the places
    /// found for the orders' cities.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The delivery places by upper-cased receiver city, as the last place lookup found them.
        /// </summary>
        public static Dictionary<string, List<Place>> PlaceDic { get; set; } = new Dictionary<string, List<Place>>();

        /// <summary>
        /// The service address with {0} for the access token; appSettings "TELBEDEX:Host" (ending in "/") gives
        /// another host.
        /// </summary>
        public static string FourPXSeasUri
        {
            get { return (ConfigurationManager.AppSettings["TELBEDEX:Host"] ?? "https://api.marschroute.ru/") + "{0}"; }
        }

        /// <summary>
        /// The Russian city names by upper-cased receiver city, which the place lookup asks for; no file holds
        /// the table.
        /// </summary>
        public static Dictionary<string, string> LableRuCityDic
        {
            get { throw new NotSupportedException("TELBEDEX 收件城市对应的俄文城市名称表不在任何文件中，无法获取配送点"); }
        }

        /// <summary>
        /// True when an access token is saved, else when the seller enters one.
        /// </summary>
        public static bool Verification()
        {
            var account = LogisticsClientHelper.Read(LogisticsCompany.TELBEDEX);
            if (account != null && account.Length > 0 && !string.IsNullOrWhiteSpace(account[0]))
                return true;
            var token = string.Empty;
            if (InputDialog.ShowInputDialog("请填写TELBEDEX访问令牌", ref token) && !string.IsNullOrWhiteSpace(token))
            {
                LogisticsClientHelper.Save(LogisticsCompany.TELBEDEX, new[] { token.Trim() });
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A JSON value as text.
    /// </summary>
    internal static class ApiHelper
    {
        public static string ToValue(this object param, string defaultValue = null)
        {
            if (param != null)
            {
                return param.ToString().Trim();
            }
            return defaultValue;
        }
    }
}
