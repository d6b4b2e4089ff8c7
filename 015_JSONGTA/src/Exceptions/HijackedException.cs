using System;

namespace JSON.GTA
{
    /// <summary>
    /// A request answered by a hijacking page instead of the server (AppUtility.CheckIsHijacked).
    /// </summary>
    public class HijackedException : Exception
    {
        public HijackedException() : base("网络请求被劫持，请检查网络环境")
        {
        }
    }
}
