/*
 * Holds a user name and password pair as plain settable string properties.
 */
namespace GTA.AliTranslate.WebApi.Models
{
    public class LoginInfo
    {
        public string UserName { get; set; }

        public string Password { get; set; }

    }
}
