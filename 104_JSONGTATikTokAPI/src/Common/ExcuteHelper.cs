/*
 * Runs TikTok SDK calls with logging and re-login handling. Excute invokes the call, logs it, and
 * returns any successful or null response. On an invalid-access-token failure it marks the shop
 * unauthorized and asks AliShopBLL to log in before calling again. Other failures become
 * exceptions. RetryExcute wraps Excute, repeating on ordinary exceptions but passing
 * UnauthorizedException straight through.
 */
namespace JSON.GTA.TikTok.API.Common
{
    using System;
    using System.Linq;
    using JSON.GTA.Entity;
    using JSON.GTA.Exceptions;
    using JSON.GTA.BLL;
    using Ms.TikTok.Sdk.Standard.Model.Response;

    public class ExcuteHelper
    {
        /// <summary>
        /// 重试三遍
        /// </summary>
        public static BaseResponseModel<T> RetryExcute<T, Param>(Func<Param, BaseResponseModel<T>> func, Param requestData, string title, OnlineShop shop)
        {
            int retryCount = 0;
            BaseResponseModel<T> rspModel;
            while (true)
            {
                try
                {
                    rspModel = Excute(func, requestData, title, shop);
                    break;
                }
                catch (UnauthorizedException)
                {
                    // A lost login is not retried here, because Excute has already tried to log in
                    // again before throwing this.
                    throw;
                }
                catch (Exception ex)
                {
                    // retryCount starts at 0, so the call runs at most four times: the first attempt plus
                    // three retries.
                    if (retryCount < 3)
                    {
                        retryCount++;
                        continue;
                    }
                    // The last exception is kept as the inner exception, so its cause survives
                    // behind the generic message.
                    throw new Exception($"{title}失败，请稍后重试！", ex);
                }
            }
            return rspModel;
        }

        /// <summary>
        /// 执行接口
        /// </summary>
        public static BaseResponseModel<T> Excute<T, Param>(Func<Param, BaseResponseModel<T>> func, Param requestData, string title, OnlineShop shop = null)
        {
            SdkTikTokLogin.SetHttps();
            BaseResponseModel<T> rspModel;
            do
            {
                rspModel = func(requestData);
                SdkTikTokLogin.LoggerInfo(title, requestData, rspModel);
                // A null response makes this comparison null rather than false, so it skips this
                // branch and is returned as is.
                if (rspModel?.IsSuccess == false)
                {
                    {
                        if (rspModel.Message.Contains("access token is invalid"))
                        {
                            shop.Authrized = false;
                            // In a do-while, continue jumps to the while condition, so the call
                            // repeats only while Login returns true; once it returns false,
                            // UnauthorizedException is thrown below.
                            continue;
                        }
                        else
                        {
                            throw new Exception(rspModel.Message);
                        }
                    }
                }
                return rspModel;
            } while (AliShopBLL.Current.Login(shop));

            throw new UnauthorizedException();
        }

        public static BaseResponseModel<T> Excute<T>(Func<BaseResponseModel<T>> func, string title, OnlineShop shop = null)
        {
            SdkTikTokLogin.SetHttps();
            BaseResponseModel<T> rspModel;
            do
            {
                // This follows the same flow as the overload above, for calls that take no request
                // data, which are logged with null.
                rspModel = func();
                SdkTikTokLogin.LoggerInfo(title, null, rspModel);
                if (rspModel?.IsSuccess == false)
                {
                    if (rspModel.Message.Contains("access token is invalid"))
                    {
                        shop.Authrized = false;
                        continue;
                    }
                    else
                    {
                        throw new Exception(rspModel.Message);
                    }
                }
                return rspModel;
            } while (AliShopBLL.Current.Login(shop));

            throw new UnauthorizedException();
        }
    }
}
