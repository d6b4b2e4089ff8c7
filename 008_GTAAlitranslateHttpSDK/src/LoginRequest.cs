/*
 * Body of the login call, serialized to JSON by LoginGetToken.
 */
namespace GTA.Alitranslate.Http.SDK{public class LoginRequest
	{
		public string UserName { get; set; }
		public string Password { get; set; }
	}
}
