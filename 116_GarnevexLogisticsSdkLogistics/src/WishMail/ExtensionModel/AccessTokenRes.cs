/*
 * Access-token reply reuses the refresh-token reply fields unchanged.
 */
namespace Garnevex.Logistics.Sdk.Logistics.WishMail.ExtensionModel
{
    public class AccessTokenRes : RefreshTokenRes
    {
        
    }
}
