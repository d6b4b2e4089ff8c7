/*
 * Base for the service classes here: it validates and keeps the account, serializes payloads with
 * fastJSON, and supplies per-request fallbacks for seller id and channel taken from that account.
 */
using FastJSON;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using System;

namespace MS.Miravia.SDK.Impl
{
    /// <summary>
    /// 业务接口抽象父类，此类提供基础权限认证
    /// </summary>
    public abstract class MiraviaServiceBase
    {
        protected MiraviaAccountInfo _accountInfo;

        public MiraviaServiceBase(MiraviaAccountInfo accountInfo)
        {
            // A null account throws ArgumentNullException, and a null or empty AccessToken throws
            // ArgumentException, because each call built here passes the token.
            if (accountInfo == null)
            {
                throw new ArgumentNullException();
            }
            if (string.IsNullOrEmpty(accountInfo.AccessToken))
            {
                throw new ArgumentException("AccessToken不能为空");
            }
            _accountInfo = accountInfo;
        }

        protected string JsonConvert(object data)
        {
            return JSON.ToJSON(data);
        }

        /// <summary>
        /// 获取ChannelSellerId
        /// </summary>
        /// <param name="channelSellerId"></param>
        /// <returns></returns>
        protected long GetChannelSellerId(long channelSellerId)
        {
            // Zero means unset: a request value of 0 with account id 12345 returns 12345, while
            // 678 stays 678.
            if (channelSellerId == 0)
                return _accountInfo.ChannelSellerId;
            return channelSellerId;
        }

        /// <summary>
        /// 获取 channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        protected string GetChannel(string channel)
        {
            // Null, empty and whitespace-only values fall back to the account's Channel, which may
            // itself be null.
            if (string.IsNullOrWhiteSpace(channel))
                return _accountInfo.Channel;
            return channel;
        }
    }
}
