/*
 * Keeps one Qimen client per shop and turns failed Qimen responses into exceptions. GetQmApi
 * returns the cached client for a shop id, or builds one when the shop is purchased and
 * authorized, logging the shop in again up to three times when it is not. Every call in the
 * logistics API classes goes through the same sequence: get the client, call the service, log the
 * request and the body with LoggerInfo, then pass the response to HandleError. HandleError returns
 * only when the response shows no failure flag and no message.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Exceptions;
using MS.Qm.SDK.Common;
using QimenCloud.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JSON.GTA.Entity;
using JSON.GTA.Caching;
using MS.Qm.Sdk;
using System.Threading;
using JSON.GTA.Entity.Warehouse;

namespace JSON.GTA.LogisticsNew.LogisticsAPI
{
    static class ApiHelper
    {
        public static ILog Logger = LogProvider.GetCurrentClassLogger();
        #region QimenTools
        /// <summary>
        /// Client cache keyed by ShopId, also used as the lock object. Nothing in this class
        /// removes entries, so a shop's client is reused for the life of the process.
        /// </summary>
        private static readonly Dictionary<long, QimenTools> dictQm = new Dictionary<long, QimenTools>();
        public static QimenTools GetQmApi(OnlineShop currentShop)
        {
            // Creation runs inside the lock, so two threads asking for the same shop get one
            // instance. A slow purchase check or login blocks lookups for every other shop
            // meanwhile.
            lock (dictQm)
            {
                QimenTools api;
                if (!dictQm.TryGetValue(currentShop.ShopId, out api))
                {
                    api = CreateQmApi(currentShop);
                    // The client is stored only after CreateQmApi returns. If it throws, nothing
                    // is cached and the next call tries again.
                    dictQm[currentShop.ShopId] = api;
                }
                return api;
            }
        }
        internal static void LoggerInfo(string apiName, IDictionary<string, string> dictParam, QimenCloudResponse reponse)
        {
            Logger.Info("奇门请求参数：" + apiName + " => " + dictParam.ParamToString() + " ---> 奇门返回结果：" + reponse.Body);
        }
        /// <summary>
        /// Writes each pair as "key:value, ", trailing separator included. An empty dictionary
        /// gives an empty string.
        /// </summary>
        static string ParamToString(this IDictionary<string, string> parDict)
        {
            StringBuilder paramstr = new StringBuilder();
            foreach (KeyValuePair<string, string> kvp in parDict)
            {
                paramstr.Append(kvp.Key + ":" + kvp.Value + ", ");
            }
            return paramstr.ToString();
        }
        /// <summary>
        /// Each successful login recurses with one retry fewer. Example: with the default of 3, a
        /// shop that stays unauthorized after three successful logins reaches retryCount 0 and gets
        /// UnauthorizedException.
        /// </summary>
        private static QimenTools CreateQmApi(OnlineShop currentShop, int retryCount = 3)
        {
            // Sets a static flag shared by all clients, not just this shop's.
            if (AppContext.ApiVersion == ApiVersion.QiMen)
                QimenToolsBase.IsQiMen = true;
            // The remote purchase check runs only when the local AppContext check returns false.
            if (AppContext.CheckUpShopIsPurchase(currentShop.ShopIdentity) || ApiClient.GetShopClient().GetPurchase(currentShop.ShopIdentity))
            {
                if (currentShop.Authrized)
                {
                    return new QimenTools(currentShop.ShopIdentity, new UserInfo(AppContext.AccountId, AppContext.AccountName, AppContext.AccountPassword));
                }
                else if (retryCount > 0 && AliShopBLL.Current.Login(currentShop))
                {
                    return CreateQmApi(currentShop, retryCount - 1);
                }
                else
                {
                    throw new UnauthorizedException();
                }
            }
            else
            {
                throw new Exception("当前店铺(" + currentShop.Nickname + ")未购买，请先购买！");
            }
        }

        internal static void HandleError(QimenCloudResponse response, OnlineShop currentShop)
        {
            if (response == null || string.IsNullOrEmpty(response.Body))
            {
                throw new Exception("请求失败，请重试！");
            }
            // Any message or sub-message counts as a failure, even when Flag is not "failure".
            if (response.Flag == "failure" || !string.IsNullOrEmpty(response.SubMessage) || !string.IsNullOrEmpty(response.Message))
            {
                if (!string.IsNullOrEmpty(response.SubMessage) || !string.IsNullOrEmpty(response.SubCode))
                {
                    // These sub-codes block the calling thread for 10 seconds before throwing,
                    // which delays any caller that retries.
                    if (response.SubCode == "isp.http-service-unavailable" || response.SubCode == "isp.http-read-timeout" || response.SubCode == "isp.http-connection-refuse" || response.SubCode == "isp.top-remote-connection-timeout"|| response.SubCode == "accesscontrol.limited-by-api-access-count")
                    {
                        Thread.Sleep(10000);
                        string strSubMessage = "服务请求超时，请稍等两到三分钟之后再试！";
                        if (!string.IsNullOrEmpty(response.SubMessage))
                        {
                            strSubMessage = response.SubMessage;
                        }
                        throw new AliApiException("QiMenApiResultError", response.SubCode, strSubMessage);
                    }
                    // When the login event succeeds, execution still falls through to the throw
                    // below, so the current call fails either way.
                    if (response.SubCode == "invalid-sessionkey" || (response.SubMessage != null && response.SubMessage.Contains("授权过期")))
                    {
                        if (!currentShop.RaiseLoginEvent(false))
                        {
                            throw new UnauthorizedException();
                        }
                    }
                    throw new AliApiException("QiMenApiResultError", response.SubCode, response.SubMessage);
                }
                else
                {
                    // With no sub-code or sub-message, the top-level Code and Message are
                    // reported.
                    throw new AliApiException("QiMenApiResultError", response.Code, response.Message);
                }
            }
        }

        #endregion
    }
}
