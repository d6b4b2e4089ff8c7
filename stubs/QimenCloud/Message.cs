// Stand-in for the Qimen cloud gateway SDK's buyer-message calls (send, channels, message lists,
// read, processed and rank marks): only the fields their callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressMessageVersiontwoAddmsgRequest : QimenCloudRequest<AliexpressMessageVersiontwoAddmsgResponse>
    {
        public CreateDtoDomain CreateParam_ { get; set; }

        public class CreateDtoDomain
        {
            public string BuyerId { get; set; }
            public string SellerId { get; set; }
            public string Content { get; set; }
            public long? ExternId { get; set; }
            public string ImgPath { get; set; }
            public string MessageType { get; set; }
        }
    }

    public class AliexpressMessageQuerymsgdetaillistnewRequest : QimenCloudRequest<AliexpressMessageQuerymsgdetaillistnewResponse>
    {
        public string ChannelId { get; set; }
        public string ExternId { get; set; }
        public long? CurrentPage { get; set; }
        public long? PageSize { get; set; }
    }

    public class AliexpressMessageQuerymsgdetaillistbybuyeridRequest : QimenCloudRequest<AliexpressMessageQuerymsgdetaillistbybuyeridResponse>
    {
        public string BuyerLoginId { get; set; }
        public long? CurrentPage { get; set; }
        public long? PageSize { get; set; }
    }

    public class AliexpressMessageQuerymsgchannelidbybuyeridRequest : QimenCloudRequest<AliexpressMessageQuerymsgchannelidbybuyeridResponse>
    {
        public string BuyerId { get; set; }
    }

    public class AliexpressMessageVersiontwoQuerymsgrelationlistRequest : QimenCloudRequest<AliexpressMessageVersiontwoQuerymsgrelationlistResponse>
    {
        public RelationQueryDtoDomain Query_ { get; set; }

        public class RelationQueryDtoDomain
        {
            public long? CurrentPage { get; set; }
            public long? PageSize { get; set; }
            public bool? OnlyUnDealed { get; set; }
            public bool? OnlyUnReaded { get; set; }
            public string Rank { get; set; }
            public long? StartTime { get; set; }
            public long? EndTime { get; set; }
        }
    }

    public class AliexpressMessageVersiontwoUpdatemsgprocessedRequest : QimenCloudRequest<AliexpressMessageVersiontwoUpdatemsgprocessedResponse>
    {
        public string ChannelId { get; set; }
        public string DealStat { get; set; }
    }

    public class AliexpressMessageVersiontwoUpdatemsgrankRequest : QimenCloudRequest<AliexpressMessageVersiontwoUpdatemsgrankResponse>
    {
        public string ChannelId { get; set; }
        public string Rank { get; set; }
    }

    public class AliexpressMessageVersiontwoUpdatemsgreadRequest : QimenCloudRequest<AliexpressMessageVersiontwoUpdatemsgreadResponse>
    {
        public string ChannelId { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressMessageVersiontwoAddmsgResponse : QimenCloudResponse
    {
        public string ChannelId { get; set; }
        public bool IsSuccess { get; set; }
    }

    public class MessageFilePathDomain
    {
        public string SPath { get; set; }
        public string MPath { get; set; }
        public string LPath { get; set; }
    }

    public class MessageSummaryDomain
    {
        public string ProductName { get; set; }
        public string ProductImageUrl { get; set; }
        public string ProductDetailUrl { get; set; }
        public string OrderUrl { get; set; }
        public string SenderName { get; set; }
        public string ReceiverName { get; set; }
    }

    /// <summary>What both message lists give of a message, beside its ids.</summary>
    public class MessageDetailBase
    {
        /// <summary>Milliseconds since 1970.</summary>
        public long GmtCreate { get; set; }
        public string SenderName { get; set; }
        public string MessageType { get; set; }
        public string Content { get; set; }
        public List<MessageFilePathDomain> FilePathList { get; set; }
        public MessageSummaryDomain Summary { get; set; }
    }

    public class AliexpressMessageQuerymsgdetaillistnewResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<MessageDetailDomain> MessageDetailList { get; set; }
        }

        public class MessageDetailDomain : MessageDetailBase
        {
            public string Id { get; set; }
            public string ExternId { get; set; }
        }
    }

    public class AliexpressMessageQuerymsgdetaillistbybuyeridResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<MessageDetailDomain> MessageDetailList { get; set; }
        }

        public class MessageDetailDomain : MessageDetailBase
        {
            public long Id { get; set; }
            public long ExternId { get; set; }
        }
    }

    public class AliexpressMessageQuerymsgchannelidbybuyeridResponse : QimenCloudResponse
    {
        public string ChannelId { get; set; }
    }

    public class AliexpressMessageVersiontwoQuerymsgrelationlistResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<RelationDomain> RelationList { get; set; }
        }

        public class RelationDomain
        {
            public string ChannelId { get; set; }
            public string MessageTime { get; set; }
            public string ChildId { get; set; }
            public string ChildName { get; set; }
            public string OtherLoginId { get; set; }
            public string OtherName { get; set; }
            public string Rank { get; set; }
            public string DealStat { get; set; }
            public string ReadStat { get; set; }
            public int UnreadCount { get; set; }
            public long LastMessageId { get; set; }
            public string LastMessageContent { get; set; }
            public bool LastMessageIsOwn { get; set; }
            public long OrderId { get; set; }
        }
    }

    public class AliexpressMessageVersiontwoUpdatemsgprocessedResponse : QimenCloudResponse
    {
        public bool IsSuccess { get; set; }
    }

    public class AliexpressMessageVersiontwoUpdatemsgrankResponse : QimenCloudResponse
    {
        public bool IsSuccess { get; set; }
    }

    public class AliexpressMessageVersiontwoUpdatemsgreadResponse : QimenCloudResponse
    {
        public bool IsSuccess { get; set; }
    }
}
