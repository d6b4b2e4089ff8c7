// Stand-in for the Qimen cloud gateway SDK's seller remarks on orders: only the fields their callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressMerchantQueryremarksRequest : QimenCloudRequest<AliexpressMerchantQueryremarksResponse>
    {
        public long? BizType { get; set; }
        /// <summary>The orders' ids, comma-separated.</summary>
        public string RemarkIds { get; set; }
    }

    public class AliexpressMerchantQueryremarkRequest : QimenCloudRequest<AliexpressMerchantQueryremarkResponse>
    {
        public long? BizType { get; set; }
        public long? RemarkId { get; set; }
    }

    public class AliexpressMerchantSaveremarkRequest : QimenCloudRequest<AliexpressMerchantSaveremarkResponse>
    {
        public long? BizType { get; set; }
        public long? RemarkId { get; set; }
        public string Content { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class RemarkDomain
    {
        public long RemarkId { get; set; }
        public string Content { get; set; }
    }

    public class AliexpressMerchantQueryremarksResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<RemarkDomain> Datas { get; set; }
        }
    }

    public class AliexpressMerchantQueryremarkResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public RemarkDomain Data { get; set; }
        }
    }

    public class AliexpressMerchantSaveremarkResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string ErrorCode { get; set; }
        }
    }
}
