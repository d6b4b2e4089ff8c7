// Stand-in for the vendor SDK's account holder handed to the Qimen tools: the signed-in account.
namespace MS.Qm.SDK.Common
{
    public class UserInfo
    {
        public UserInfo(long id, string name, string password)
        {
            Id = id;
            Name = name;
            Password = password;
        }

        public long Id { get; }

        public string Name { get; }

        public string Password { get; }
    }
}
