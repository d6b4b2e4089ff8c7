/*
 * Base for the services here: the constructor rejects null account info or an empty AccessToken,
 * and JsonConvert serializes payloads with FastJSON.
 */
using MS.Arise.SDK.Dtos;
using System;

namespace MS.Arise.SDK.Impl
{
	public abstract class AriseServiceBase
	{
		protected AriseAccountInfo _ariseAuthInfo;
		public AriseServiceBase(AriseAccountInfo ariseAuthInfo)
		{
			if (ariseAuthInfo == null)
				throw new ArgumentNullException();

			if (string.IsNullOrEmpty(ariseAuthInfo.AccessToken))
				throw new ArgumentException("AccessToken不能为空");

			_ariseAuthInfo = ariseAuthInfo;
		}

		protected string JsonConvert(object data)
		{
			return FastJSON.JSON.ToJSON(data);
		}
	}
}
