// Stand-in for the Qimen cloud gateway SDK's product calls (size charts, video upload, prohibited
// words): only the fields the callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressPostproductSetsizechartRequest : QimenCloudRequest<AliexpressPostproductSetsizechartResponse>
    {
        public long? ProductId { get; set; }
        public long? SizechartId { get; set; }
    }

    public class AliexpressUgcProductVideoUploadRequest : QimenCloudRequest<AliexpressUgcProductVideoUploadResponse>
    {
        public string MediaType { get; set; }
        public string VideoFileUrl { get; set; }
        public long? ProductId { get; set; }
    }

    public class AliexpressPostproductGetsizechartinfobycategoryiRequest : QimenCloudRequest<AliexpressPostproductGetsizechartinfobycategoryiResponse>
    {
        public long? CategoryId { get; set; }
        public long? ChannelSellerId { get; set; }
        public string Channel { get; set; }
    }

    public class AliexpressPostproductFindproductprohibitedwordsRequest : QimenCloudRequest<AliexpressPostproductFindproductprohibitedwordsResponse>
    {
        public long? CategoryId { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
        public string ProductProperties { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressPostproductSetsizechartResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool IsSuccess { get; set; }
            public string ErrorCode { get; set; }
            public string ErrorMessage { get; set; }
        }
    }

    public class AliexpressUgcProductVideoUploadResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool Success { get; set; }
            public string Message { get; set; }
        }
    }

    public class AliexpressPostproductGetsizechartinfobycategoryiResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<SizechartDomain> SizechartDTOList { get; set; }
        }

        public class SizechartDomain
        {
            public long SizechartId { get; set; }
            public string Name { get; set; }
            public string ModelName { get; set; }
            public string IsDefault { get; set; }
        }
    }

    public class AliexpressPostproductFindproductprohibitedwordsResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<ProhibitedWordDomain> DetailProhibitedWord { get; set; }
            public List<ProhibitedWordDomain> KeywordsProhibitedWords { get; set; }
            public List<ProhibitedWordDomain> ProductPropertiesProhibitedWords { get; set; }
            public List<ProhibitedWordDomain> TitleProhibitedWords { get; set; }
        }

        public class ProhibitedWordDomain
        {
            public string PrimaryWord { get; set; }
            public List<string> Types { get; set; }
        }
    }
}
