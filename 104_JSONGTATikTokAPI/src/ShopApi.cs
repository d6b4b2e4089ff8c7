/*
 * Wraps the SDK shop client for the authorization flow. It builds the authorize URL, exchanges an
 * authorization code or a refresh token for a token, and lists the shops a token can reach. All
 * calls share one static client field. GetAuthorizedShop replaces that field with a client built
 * from the given access token, so every later call to this class, from any caller, uses the new
 * client. Both token methods pass the response payload through GetTokenInfo, which copies it into
 * a TikTokTokenInfo.
 */
namespace JSON.GTA.TikTok.API
{
	using System.Collections.Generic;
	using Ms.TikTok.Sdk.API.Shop;
	using JSON.GTA.TikTok.Entity;
	using JSON.GTA.TikTok.API.Common;
	using Ms.TikTok.Sdk.Standard.Model.Response;
	using Ms.TikTok.Sdk.Standard.Model.Response.Shop;

	/// <summary>
	/// 授权接口
	/// </summary>
	public static class ShopApi
	{
		private static TikTokShop _shopApi = new TikTokShop("", "");

		/// <summary>
		/// 获取授权链接
		/// </summary>
		/// <returns>url</returns>
		public static string GetShopAuthorizeUrl()
		{
			return _shopApi.GetShopAuthorizeUrl();
		}

		/// <summary>
		/// 获取店铺授权Token
		/// </summary>
		/// <param name="code">授权码</param>
		/// <returns>token</returns>
		public static TikTokTokenInfo GetToken(string code)
		{
			// Only the Data part of the helper's result is kept. When Data is null, GetTokenInfo
			// returns null instead of a token.
			var tokenResp = ExcuteHelper.Excute(x => _shopApi.GetToken(x), code, "获取店铺授权Token").Data;
			return GetTokenInfo(tokenResp);
		}

		/// <summary>
		/// 刷新授权Token
		/// </summary>
		/// <param name="refreshToken">刷新Token</param>
		/// <returns>token</returns>
		public static TikTokTokenInfo RefreshToken(string refreshToken)
		{
			var tokenResp = ExcuteHelper.Excute(x => _shopApi.RefreshToken(x), refreshToken, "刷新授权Token").Data;
			return GetTokenInfo(tokenResp);
		}

		/// <summary>
		/// 转换token信息
		/// </summary>
		/// <param name="response">响应模型</param>
		/// <returns>model</returns>
		private static TikTokTokenInfo GetTokenInfo(AuthTokenResponse response)
		{
			if (response == null)
			{
				return null;
			}

			return new TikTokTokenInfo()
			{
				AccessToken = response.AccessToken,
				AccessTokenExpireIn = response.AccessTokenExpireIn,
				RefreshToken = response.RefreshToken,
				OpenId = response.OpenId,
				RefreshTokenExpireIn = response.RefreshTokenExpireIn,
				SellerBaseRegion = response.SellerBaseRegion,
				SellerName = response.SellerName,
				UserType = response.UserType
			};
		}

		/// <summary>
		/// 授权店铺列表
		/// </summary>
		/// <param name="accessToken">访问token</param>
		public static List<TikTokShopInfo> GetAuthorizedShop(string accessToken)
		{
			//重新创建api
			var shopApi = new TikTokShop("", accessToken);
			_shopApi = shopApi;
			var res = ExcuteHelper.Excute(() => shopApi.GetAuthorizedShop(), "获取授权店铺");
			// A missing result, payload or shop list gives a null return. An empty shop list gives
			// an empty list.
			if (res?.Data?.ShopList == null)
			{
				return null;
			}

			var resultData = new List<TikTokShopInfo>();
			foreach (var item in res.Data.ShopList)
			{
				resultData.Add(new TikTokShopInfo()
				{
					Region = item.Region,
					ShopId = item.ShopId,
					ShopName = item.ShopName,
					Type = item.Type
				});
			}
			return resultData;
		}
		
	}
}
