using JSON.GTA.Exceptions;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public partial class GTAErrorHelpClient
        {
            /// <summary>
            /// Reports a Lazada error to the account server.
            /// </summary>
            public void SaveLazadaError(LazadaErrorInfo error)
            {
                Post<bool>("GTAErrorHelp", "SaveLazadaError", error);
            }
        }
    }
}
