// Stand-in for the vendor SDK's batch product-edit Qimen tools; calls go through QimenToolsBase.
using MS.Qm.SDK.Common;

namespace MS.Qm.Sdk
{
    public class BatchQimenTool : QimenToolsBase
    {
        public BatchQimenTool(string shopIdentity, UserInfo user, bool useCache = false) : base(shopIdentity, user, useCache)
        {
        }
    }
}
