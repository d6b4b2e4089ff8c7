/*
 * Reply to logistics initialization, carrying the tracking number and a success flag whose setter
 * rewrites the inherited message fields.
 */
namespace MS.Shopee.Sdk.Response
{
    public class LogisticsInitResponse:BaseResponseDto
    {

/// <summary>
/// Tracking Number
/// </summary>
        public string tracking_number { set; get; }

        /// <summary>
        /// Hides rather than overrides the base flag, so this setter runs only through a
        /// LogisticsInitResponse-typed reference; the getter still reads base.IsSuccess. Setting
        /// true clears error and msg, and setting false appends "error" to msg, e.g. null becomes
        /// "error" and "timeout" becomes "timeouterror".
        /// </summary>
        public new bool IsSuccess
        {
            get => base.IsSuccess;
            set
            {
                if (value)
                {
                    error = msg = null;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(msg))
                    {
                        msg = string.Empty;
                    }
                    msg += "error";
                }
            }
        }

    }
}
