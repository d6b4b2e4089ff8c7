/*
 * Wraps the AliTranslate SDK calls that report and grant Hw service authorization for a user id.
 * Each method gets a fresh client from HwApiHelper.GetHwApi. It logs the raw response as JSON
 * through HwApiHelper.LoggerInfo and turns a null response into an exception. Every failure is
 * rethrown as a plain Exception carrying only the original message.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary.MelroDex.Entity;
using Ms.AliFangYi.Sdk;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.BasicLibrary.MelroDex
{
    public class MelroDexLoginApi
    {
        public void OpenAuthUrl(string token,string url = null)
        {
            HwApiHelper.GetHwApi().OpenAuthUrl(token, url);
        }

        /// <summary>
        /// 获取海王系统授权
        /// </summary>
        /// <param name="userId">授权账号</param>
        /// <returns></returns>
        public List<HwAuthState> GetAuthState(int userId)
        {
            try
            {
                List<HwAuthState> authStates = new List<HwAuthState>();//返回结果

                // The response is logged before the null check, so a null reply is logged as the
                // JSON text null.
                var response = HwApiHelper.GetHwApi().Servicepack(userId);
                HwApiHelper.LoggerInfo("Servicepack", userId.ToString(), JsonConvert.SerializeObject(response));
                if (response == null) throw new Exception("海王授权状态异常!");
                //海王授权服务包
                var resultList = response.alibaba_seaking_servicepack_response?.service_pack_list?.result;
                if (resultList != null && resultList.Any())
                {
                    foreach (var item in resultList)
                    {
                        // DateTime.Parse uses the current culture; a validate_to value it cannot
                        // parse throws and surfaces through the catch as its message.
                        authStates.Add(new HwAuthState()
                        {
                            Id = item.id,
                            Name = item.name,
                            Validate = DateTime.Parse(item.validate_to)
                        });
                    }
                }
                return authStates;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 授权海王API使用
        /// </summary>
        /// <param name="userId">授权账号</param>
        /// <returns></returns>
        public bool AuthMachineapi(int userId)
        {
            try
            {
                var request = new AuthMachineapiRequest() { identifier = userId };

                // Only when the current shop's type is ShopType.ALiEXPRESS does the request carry
                // the shop identity and its platform code from GetPlatfrom; other shops send just
                // the identifier.
                if(AppContext.CurrentShop.ShopType == ShopType.ALiEXPRESS)
                {
                    request.sub_identifier = AppContext.CurrentShop.ShopIdentity;
                    request.sub_identify_type = HwApiHelper.GetPlatfrom(AppContext.CurrentShop.ShopType);
                }

                var response = HwApiHelper.GetHwApi().AuthMachineapi(request);
                // Logged under the name Servicepack as well, so log lines for both calls share
                // that label.
                HwApiHelper.LoggerInfo("Servicepack", userId.ToString(), JsonConvert.SerializeObject(response));
                if (response == null) throw new Exception("海王授权状态异常!");
                // A missing response body or result counts as not authorized and returns false.
                return response.alibaba_seaking_authmachineapi_response?.result ?? false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

    }
}
