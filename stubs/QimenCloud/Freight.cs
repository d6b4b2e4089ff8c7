// Stand-in for the Qimen cloud gateway SDK's freight-template list: only the fields its caller uses.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressFreightListfreighttemplateRequest : QimenCloudRequest<AliexpressFreightListfreighttemplateResponse>
    {
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressFreightListfreighttemplateResponse : QimenCloudResponse
    {
        public List<AeopFreightTemplateDtoDomain> AeopFreightTemplateDTOList { get; set; }

        public class AeopFreightTemplateDtoDomain
        {
            public long TemplateId { get; set; }
            public bool IsDefault { get; set; }
            public string TemplateName { get; set; }
        }
    }
}
