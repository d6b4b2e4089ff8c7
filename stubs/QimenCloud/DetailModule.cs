// Stand-in for the Qimen cloud gateway SDK's list of the shop's product detail modules: only the
// fields its caller uses.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressPostproductFinddetailmodulelistbyqureyRequest : QimenCloudRequest<AliexpressPostproductFinddetailmodulelistbyqureyResponse>
    {
        public string ModuleStatus { get; set; }
        public long? PageIndex { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressPostproductFinddetailmodulelistbyqureyResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public long TotalPage { get; set; }
            public List<AeopDetailModuleDomain> AeopDetailModuleList { get; set; }
        }

        public class AeopDetailModuleDomain
        {
            public long Id { get; set; }
            public string Name { get; set; }
            public string Type { get; set; }
            public string Status { get; set; }
            public string DisplayContent { get; set; }
            public string ModuleContents { get; set; }
            public string GmtCreate { get; set; }
            public string GmtModified { get; set; }
        }
    }
}
