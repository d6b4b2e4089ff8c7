/*
 * Carries a CaiNiaoLogin to event handlers and lets a handler report back through the settable
 * Result flag.
 */
using System;

namespace JSON.GTA.Entity.CaiNiao
{
    public class RequireCaiNiaoLoginEventArgs : EventArgs
    {
        public RequireCaiNiaoLoginEventArgs(CaiNiaoLogin caiNiao)
        {
            CaiNiaoInfo = caiNiao;
        }

        public CaiNiaoLogin CaiNiaoInfo { get; private set; }

        public Boolean Result { get; set; }
    }
}
