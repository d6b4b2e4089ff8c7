/*
 * Reply model for getTime. GetTime in ShopyyTools compares the date within time against the local
 * date.
 */
namespace MS.Shopyy.Sdk.Response
{
    public class GetTimeResponse
    {
        /// <summary>
        /// 0
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 0
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 2020-09-26 06:43:57
        /// </summary>
        public string time { get; set; }
    }
}
