using System.Collections.Generic;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Exceptions
{
    /// <summary>
    /// The help the account server keeps for an error: a readable message, a tutorial link, and
    /// for platform errors the rules (regular expressions) that pick the matching message.
    /// </summary>
    public class ErrorHelp
    {
        public ShopType ShopType { get; set; }

        public string ErrorMessage { get; set; }

        public string HelpUrl { get; set; }

        public List<PlatformError> PlatformErrors { get; set; }
    }

    public class PlatformError
    {
        public string VerifyRule { get; set; }
    }
}
