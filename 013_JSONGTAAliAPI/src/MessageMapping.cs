/*
 * Maps AliExpress message API responses to this library's entities, and each mapping stamps its
 * results with the shop passed in. Two overloads turn message detail lists into MsgDetailResult
 * arrays, and one turns a conversation relation list into a MsgRelationResult array. Every mapping
 * returns an empty array, never null, when the response or its list is missing or empty. The two
 * detail overloads run the same per-item steps and differ in how the id and extern id reach the
 * entity: the by-buyer response passes them directly, while the newer list response converts them
 * with ToInt64.
 */
using JSON.GTA.Ali.Entity;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Linq;

namespace JSON.GTA.Ali.API
{
    public static class MessageMapping
    {
        /// <summary>
        /// channelId is not read from the response; it is copied into every result, and the
        /// by-buyer query in MessageQmApi passes an empty string.
        /// </summary>
        public static Entity.MsgDetailResult[] Mapping(this AliexpressMessageQuerymsgdetaillistbybuyeridResponse response, JSON.GTA.Entity.OnlineShop shop, string channelId)
        {
            if (response?.Result?.MessageDetailList?.Any() == true)
            {
                Entity.MsgDetailResult[] results = new Entity.MsgDetailResult[response.Result.MessageDetailList.Count()];
                // The array is sized from the list count and filled by index, so results keep the
                // response's order one-to-one.
                for (int i = 0; i < results.Length; i++)
                {
                    var item = response.Result.MessageDetailList[i];
                    Entity.MsgTypes msgType;
                    // The message type string is parsed case-insensitively, so the lower-case
                    // names sent by AddMessage map back, e.g. "sys" to MsgTypes.Sys; a string that
                    // does not parse, including null, falls back to Sys.
                    if (!Enum.TryParse<Entity.MsgTypes>(item.MessageType, true, out msgType))
                    {
                        msgType = Entity.MsgTypes.Sys;
                    }
                    Entity.MsgFilePath2[] msgFilePaths;
                    // A missing or empty file path list leaves msgFilePaths null rather than an
                    // empty array; each entry passes its SPath, MPath and LPath to the constructor
                    // in that order.
                    if (item.FilePathList?.Any() == true)
                    {
                        msgFilePaths = new MsgFilePath2[item.FilePathList.Count()];
                        for (int j = 0; j < msgFilePaths.Length; j++)
                        {
                            var msgFilePath = item.FilePathList[j];
                            msgFilePaths[j] = new Entity.MsgFilePath2(msgFilePath.SPath, msgFilePath.MPath, msgFilePath.LPath);
                        }
                    }
                    else
                    {
                        msgFilePaths = null;
                    }
                    Entity.MsgSummary2 msgSummary = null;
                    // Without a summary the entity gets null; otherwise the six summary strings
                    // are copied as they are.
                    if (item.Summary != null)
                    {
                        msgSummary = new Entity.MsgSummary2(item.Summary.ProductName, item.Summary.ProductImageUrl, item.Summary.ProductDetailUrl, item.Summary.OrderUrl, item.Summary.SenderName, item.Summary.ReceiverName);
                    }
                    results[i] = new Entity.MsgDetailResult(shop, item.Id, item.GmtCreate.ToDateTime(), item.SenderName, msgType, item.Content, item.ExternId, msgFilePaths, msgSummary, channelId);
                }
                return results;
            }
            else
            {
                return new Entity.MsgDetailResult[0];
            }
        }

        /// <summary>
        /// Runs the same steps as the overload above, for the newer detail-list response used by
        /// QuerymsgDetail.
        /// </summary>
        public static Entity.MsgDetailResult[] Mapping(this AliexpressMessageQuerymsgdetaillistnewResponse response, JSON.GTA.Entity.OnlineShop shop, string channelId)
        {
            if (response?.Result?.MessageDetailList?.Any() == true)
            {
                Entity.MsgDetailResult[] results = new Entity.MsgDetailResult[response.Result.MessageDetailList.Count()];
                for (int i = 0; i < results.Length; i++)
                {
                    var item = response.Result.MessageDetailList[i];
                    Entity.MsgTypes msgType;
                    if (!Enum.TryParse<Entity.MsgTypes>(item.MessageType, true, out msgType))
                    {
                        msgType = Entity.MsgTypes.Sys;
                    }
                    Entity.MsgFilePath2[] msgFilePaths;
                    if (item.FilePathList?.Any() == true)
                    {
                        msgFilePaths = new MsgFilePath2[item.FilePathList.Count()];
                        for (int j = 0; j < msgFilePaths.Length; j++)
                        {
                            var msgFilePath = item.FilePathList[j];
                            msgFilePaths[j] = new Entity.MsgFilePath2(msgFilePath.SPath, msgFilePath.MPath, msgFilePath.LPath);
                        }
                    }
                    else
                    {
                        msgFilePaths = null;
                    }
                    Entity.MsgSummary2 msgSummary = null;
                    if (item.Summary != null)
                    {
                        msgSummary = new Entity.MsgSummary2(item.Summary.ProductName, item.Summary.ProductImageUrl, item.Summary.ProductDetailUrl, item.Summary.OrderUrl, item.Summary.SenderName, item.Summary.ReceiverName);
                    }
                    results[i] = new Entity.MsgDetailResult(shop, item.Id.ToInt64(), item.GmtCreate.ToDateTime(), item.SenderName, msgType, item.Content, item.ExternId.ToInt64(), msgFilePaths, msgSummary, channelId);
                }
                return results;
            }
            else
            {
                return new Entity.MsgDetailResult[0];
            }
        }

        public static Entity.MsgRelationResult[] Mapping(this AliexpressMessageVersiontwoQuerymsgrelationlistResponse response, JSON.GTA.Entity.OnlineShop shop)
        {
            if (response?.Result?.RelationList?.Any() == true)
            {
                // Builds one relation result per entry, in response order, and every result is
                // marked with MsgSources.Msg as its source.
                Entity.MsgRelationResult[] results = new Entity.MsgRelationResult[response.Result.RelationList.Count];
                for (int i = 0; i < results.Length; i++)
                {
                    var item = response.Result?.RelationList[i];
                    // Rank text goes through ToInt32 and then a byte cast into MsgRank, so "2"
                    // becomes the member with value 2. DealStat and ReadStat are true only for the
                    // exact string "1", which is the string SetMsgProcessed sends. MessageTime is
                    // read with ToInt64(0) and passed to ConvertDateTime.
                    results[i] = new Entity.MsgRelationResult(shop, Entity.MsgSources.Msg, item.ChannelId, item.MessageTime.ToInt64(0).ConvertDateTime(), item.ChildId.ToInt64(), item.ChildName, item.OtherLoginId, item.OtherName, (Entity.MsgRank)(byte)item.Rank.ToInt32(), item.DealStat == "1", item.ReadStat == "1", item.UnreadCount, item.LastMessageId, item.LastMessageContent, item.LastMessageIsOwn, item.OrderId.ToString());
                }
                return results;
            }
            else
            {
                return new Entity.MsgRelationResult[0];
            }
        }

        /// <summary>
        /// Converts milliseconds since the 1970 epoch to a local time, as ConvertExt.ToDateTime does.
        /// </summary>
        public static DateTime ConvertDateTime(this long time)
        {
            return time.ToDateTime();
        }
    }
}
