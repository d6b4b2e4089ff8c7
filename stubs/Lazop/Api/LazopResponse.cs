// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: the answer to one call.
namespace Lazop.Api
{
    public class LazopResponse
    {
        /// <summary>
        /// "0" when the gateway accepted the call; otherwise its error code, or the exception
        /// type when the call never got an answer.
        /// </summary>
        public string Code { get; set; }

        public string Type { get; set; }

        public string Message { get; set; }

        public string RequestId { get; set; }

        /// <summary>
        /// The answer as the gateway sent it.
        /// </summary>
        public string Body { get; set; }

        public bool IsError()
        {
            return Code != "0";
        }
    }
}
