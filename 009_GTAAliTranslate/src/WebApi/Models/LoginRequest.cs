/*
 * Carries the same user name and password pair as LoginInfo, property for property.
 */
namespace GTA.AliTranslate.WebApi.Models
{
    public class LoginRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
