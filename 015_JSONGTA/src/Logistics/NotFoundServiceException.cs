using System;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A carrier's service could not be reached at an address; callers try the next one.
    /// </summary>
    public class NotFoundServiceException : Exception
    {
        public NotFoundServiceException()
            : base("无法连接物流服务")
        {
        }
    }
}
