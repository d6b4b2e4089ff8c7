/*
 * Shop authorization state; without explicit values, Authorized is 0 and AuthorizationExpired is
 * 1.
 */
namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 店铺授权状态
    /// </summary>
    public enum AuthType
    {
        Authorized,
        AuthorizationExpired
    }
}
