using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The vendor account as the account server returns it at login, with its shops and the menus
    /// a sub-account may open.
    /// </summary>
    public class MemberInfo
    {
        public int Id { get; set; }

        /// <summary>
        /// 0 for a main account, else the main account's Id.
        /// </summary>
        public int ParentId { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }

        public string SecondaryPassword { get; set; }

        public string Phone { get; set; }

        public bool IsVerifyPhone { get; set; }

        public string QQ { get; set; }

        public string Address { get; set; }

        public NavigationMenus NavigationMenu { get; set; }

        public ApiVersion ApiVersion2 { get; set; }

        public bool IsOSS { get; set; }

        public ReadOnlyCollection<ShopInfo> Shops { get; set; }

        /// <summary>
        /// The AliExpress shipping ways the account keeps, the platform's own ones marked IsSystem.
        /// </summary>
        public List<MemberAliLogisticsWay> AliLogisticsWays { get; set; } = new List<MemberAliLogisticsWay>();

        /// <summary>
        /// The id the account's data is kept under: a sub-account works on its main account's data.
        /// </summary>
        public int GetMemberId()
        {
            return ParentId == 0 ? Id : ParentId;
        }
    }
}
