/*
 * Gives callers balance, recharge and usage-summary calls through IRechargeApi. Each call forwards
 * to one AliTranslateApi method, together with the base URL and token fixed at construction.
 * Replies come back already parsed, and exceptions raised inside AliTranslateApi pass straight
 * through to the caller.
 */
using GTA.AliTranslate.Models;
using GTA.AliTranslate.Models.Enums;
using GTA.AliTranslate.SdkModel;
using System;
using System.Collections.Generic;

namespace GTA.Alitranslate.SDK
{
    public interface IRechargeApi
    {
        UserDepositModel SelectDeposit();
        bool Recharge(RechargeRecordModel request);

        List<SummaryModel> SelectAllDetails();
        List<SummaryModel> SelectEveryDayDetails(TranslateEnum translateEnum, DateTime time);
    }
    /// <summary>
    /// 充值API
    /// </summary>
    public class RechargeApi: IRechargeApi
    {
        private AliTranslateApi aliTranslateApi;
        private string urlByIpAndPort = "";
        private string tokendata = "";
        private string versionApi = "";
        /// <summary>
        /// url is joined to paths that start with "/", so it should be a bare scheme, host and port
        /// base without a trailing slash; a trailing one produces a double slash before "api".
        /// </summary>
        public RechargeApi(string url,string token,string version)
        {
            aliTranslateApi = new AliTranslateApi();
            urlByIpAndPort = url;
            tokendata = token;
            versionApi = version;
        }
        /// <summary>
        /// 充值金额
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public bool Recharge(RechargeRecordModel request)
        {
            // The bool from AliTranslateApi is turned back into text and lowercased so FromJSON
            // sees a JSON literal: true becomes "True", then "true", then true again.
            string result = aliTranslateApi.Recharge(request, urlByIpAndPort,tokendata).ToString().ToLowerInvariant();
            return result.FromJSON<bool>();
        }
        /// <summary>
        /// 查询总金额使用
        /// </summary>
        /// <returns></returns>
        public List<SummaryModel> SelectAllDetails()
        {
            return aliTranslateApi.SelectAllDetails(urlByIpAndPort, tokendata);
        }
        /// <summary>
        /// 查询充值
        /// </summary>
        /// <returns></returns>
        public UserDepositModel SelectDeposit()
        {
            return aliTranslateApi.ReadData(urlByIpAndPort, tokendata);
        }

        public List<SummaryModel> SelectEveryDayDetails(TranslateEnum translateEnum, DateTime time)
        {
            return aliTranslateApi.SelectEveryDayDetails(urlByIpAndPort,tokendata, translateEnum, time);
        }
    }
}
