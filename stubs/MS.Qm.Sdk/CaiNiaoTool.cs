// Stand-in for the vendor SDK's CaiNiao (logistics handover) Qimen tools; calls go through QimenToolsBase.
using MS.Qm.SDK.Common;

namespace MS.Qm.Sdk
{
    public class CaiNiaoTool : QimenToolsBase
    {
        public CaiNiaoTool(string shopIdentity, UserInfo user, bool useCache = false) : base(shopIdentity, user, useCache)
        {
        }
    }
}
