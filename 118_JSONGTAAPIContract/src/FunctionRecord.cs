using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// One use of a feature, as uploaded to the account server.
    /// </summary>
    public class FunctionRecord
    {
        public int FunctionId { get; set; }

        public DateTime RecordTime { get; set; }
    }
}
