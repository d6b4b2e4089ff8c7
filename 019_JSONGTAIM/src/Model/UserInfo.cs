/*
 * Login credentials and identity of a user, with the token issued to it.
 */
namespace JSON.GTA.IM.Model
{
    public class UserInfo
    {
        public string UserName { get; set; }

        public string PassWord { get; set; }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public string Token { get; set; }
    }
}
