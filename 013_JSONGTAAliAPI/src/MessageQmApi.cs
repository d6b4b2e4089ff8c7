/*
 * Implements IMessage2Api over the Qimen cloud client for AliExpress messaging. It sends messages,
 * queries conversations and their messages, resolves channel ids from buyer ids, and sets a
 * conversation's processed, rank and read flags. Each method builds a request keyed by the shop's
 * ShopIdentity, sends it through the client that ApiHelper.GetQmApi returns for that shop, and
 * passes the response to ApiHelper.HandleError, and most methods log the request and response
 * before that step. Responses are turned into entities by the MessageMapping extensions. The class
 * keeps no state of its own, and Current hands out one shared instance.
 */
using JSON.GTA.Ali.Entity;
using QimenCloud.Api.scene6h9hgk3463.Request;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Ali.API
{
    public class MessageQmApi : IMessage2Api
    {
        /// <summary>
        /// Created once when the type is initialised; as the class has no instance fields, sharing
        /// it across callers shares no data.
        /// </summary>
        private static readonly MessageQmApi _current = new MessageQmApi();

        public static IMessage2Api Current
        {
            get { return _current; }
        }

        #region IMessage2Api Members

        /// <summary>
        /// msgType is sent as its lower-cased name, e.g. MsgTypes.Sys as "sys", which the mapping
        /// parses back case-insensitively. The shop identity fills both the request Id and
        /// SellerId. channelId is overwritten with the response's channel id only after HandleError
        /// returns, so the caller sees the conversation the message went to.
        /// </summary>
        public bool AddMessage(JSON.GTA.Entity.OnlineShop currentShop, Entity.MsgTypes msgType, string externId, ref string channelId, string buyerId, string content, string imageUrl)
        {
            AliexpressMessageVersiontwoAddmsgRequest request = new AliexpressMessageVersiontwoAddmsgRequest();
            request.Id = currentShop.ShopIdentity;
            request.CreateParam_ = new AliexpressMessageVersiontwoAddmsgRequest.CreateDtoDomain()
            {
                BuyerId = buyerId,
                Content = content,
                ExternId = externId.ToInt64(),
                ImgPath = imageUrl,
                MessageType = msgType.ToString().ToLower(),
                SellerId = currentShop.ShopIdentity
            };
            var response = ApiHelper.GetQmApi(currentShop).MessageVersiontwoAddmsg(request);
            // Logging comes before HandleError, so the response is recorded before any error
            // handling runs; the other logging methods keep the same order.
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            channelId = response.ChannelId;
            return response.IsSuccess;
        }

        public Entity.MsgDetailResult[] QuerymsgDetail(JSON.GTA.Entity.OnlineShop currentShop, int currentPage, int pageSize, string channelId, string externId)
        {
            AliexpressMessageQuerymsgdetaillistnewRequest request = new AliexpressMessageQuerymsgdetaillistnewRequest();
            request.ChannelId = channelId;
            request.CurrentPage = currentPage;
            request.ExternId = externId;
            request.Id = currentShop.ShopIdentity;
            request.PageSize = pageSize;
            var response = ApiHelper.GetQmApi(currentShop).MessageQuerymsgdetaillistnew(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            // The channelId from the arguments, not one from the response, is stamped on every
            // returned message.
            return response.Mapping(currentShop, channelId);
        }

        /// <summary>
        /// Sends one request per buyer id, one after another. Channel ids come back in the same
        /// order as buyerIds, and an empty list makes no calls and returns an empty array.
        /// </summary>
        public string[] QueryChannelIdByBuyerId(JSON.GTA.Entity.OnlineShop currentShop, params string[] buyerIds)
        {
            List<string> results = new List<string>();
            foreach (var item in buyerIds)
            {
                AliexpressMessageQuerymsgchannelidbybuyeridRequest request = new AliexpressMessageQuerymsgchannelidbybuyeridRequest();
                request.Id = currentShop.ShopIdentity;
                request.BuyerId = item;
                var response = ApiHelper.GetQmApi(currentShop).MessageQuerymsgchannelidbybuyerid(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, currentShop);
                results.Add(response.ChannelId);
            }
            return results.ToArray();
        }

        public Entity.MsgRelationResult[] QueryMsgRelationList(JSON.GTA.Entity.OnlineShop currentShop, int currentPage, bool? isUnReader, bool? isUnDeale, Entity.MsgRank? rank, DateTime? startTime, DateTime? endTime)
        {
            // rank is sent as the decimal text of its byte value, e.g. a member with value 3
            // becomes "3"; a null rank leaves Rank null.
            string firstRank = null;
            if (rank != null)
            {
                firstRank = ((byte)rank.Value).ToString();
            }
            // Page size is fixed at 100, so callers only choose the page number. Start and end
            // times are converted with ToUnixTimeSeconds and stay null when not given.
            AliexpressMessageVersiontwoQuerymsgrelationlistRequest request = new AliexpressMessageVersiontwoQuerymsgrelationlistRequest()
            {
                Id = currentShop.ShopIdentity,
                Query_ = new AliexpressMessageVersiontwoQuerymsgrelationlistRequest.RelationQueryDtoDomain()
                {
                    CurrentPage = currentPage,
                    OnlyUnDealed = isUnDeale,
                    OnlyUnReaded = isUnReader,
                    PageSize = 100,
                    Rank = firstRank,
                    StartTime = startTime?.ToUnixTimeSeconds(),
                    EndTime = endTime?.ToUnixTimeSeconds()
                }
            };
            var response = ApiHelper.GetQmApi(currentShop).MessageVersiontwoQuerymsgrelationlist(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            if (response?.Result?.RelationList?.Any() == true)
            {
                return response.Mapping(currentShop);
            }
            else
            {
                return new Entity.MsgRelationResult[0];
            }
        }

        public bool SetMsgProcessed(JSON.GTA.Entity.OnlineShop currentShop, string channelId, bool dealStat)
        {
            // dealStat is encoded as "1" or "0", the same strings the relation mapping reads back
            // as DealStat.
            AliexpressMessageVersiontwoUpdatemsgprocessedRequest request = new AliexpressMessageVersiontwoUpdatemsgprocessedRequest()
            {
                Id = currentShop.ShopIdentity,
                ChannelId = channelId,
                DealStat = dealStat ? "1" : "0"
            };
            var response = ApiHelper.GetQmApi(currentShop).MessageVersiontwoUpdatemsgprocessed(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            return response.IsSuccess;
        }

        public bool SetMsgRank(JSON.GTA.Entity.OnlineShop currentShop, string channelId, Entity.MsgRank rank)
        {
            // Rank is sent as the decimal text of its underlying value, in the same way as the
            // rank filter in QueryMsgRelationList.
            AliexpressMessageVersiontwoUpdatemsgrankRequest request = new AliexpressMessageVersiontwoUpdatemsgrankRequest()
            {
                Id = currentShop.ShopIdentity,
                ChannelId = channelId,
                Rank = ((byte)(int)rank).ToString()
            };
            var response = ApiHelper.GetQmApi(currentShop).MessageVersiontwoUpdatemsgrank(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            return response.IsSuccess;
        }

        /// <summary>
        /// Marks each channel read with its own request, one after another, and the returned flags
        /// line up with channelId by position.
        /// </summary>
        public bool[] SetMsgRead(JSON.GTA.Entity.OnlineShop currentShop, params string[] channelId)
        {
            List<bool> results = new List<bool>();
            foreach (var item in channelId)
            {
                AliexpressMessageVersiontwoUpdatemsgreadRequest request = new AliexpressMessageVersiontwoUpdatemsgreadRequest();
                request.Id = currentShop.ShopIdentity;
                request.ChannelId = item;
                var response = ApiHelper.GetQmApi(currentShop).MessageVersiontwoUpdatemsgread(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, currentShop);
                results.Add(response.IsSuccess);
            }
            return results.ToArray();
        }

        public Entity.MsgDetailResult[] QueryMsgDetailByBuyerId(JSON.GTA.Entity.OnlineShop currentShop, string buyerId, int currentPage, int pageSize)
        {
            var request = new AliexpressMessageQuerymsgdetaillistbybuyeridRequest()
            {
                Id = currentShop.ShopIdentity,
                BuyerLoginId = buyerId,
                CurrentPage = currentPage,
                PageSize = pageSize
            };
            var response = ApiHelper.GetQmApi(currentShop).MessageQuerymsgdetaillistbybuyerid(request);
            ApiHelper.HandleError(response, currentShop);
            // The response is mapped with an empty channel id, so every returned message has
            // string.Empty as its channel id.
            return response.Mapping(currentShop, string.Empty);
        }

        #endregion
    }
}
