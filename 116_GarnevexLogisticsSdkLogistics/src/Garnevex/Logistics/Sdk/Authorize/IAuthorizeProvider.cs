/*
 * Contract for looking up a shop's authorization record by shop account and platform type.
 */
using Garnevex.Logistics.Sdk.Authorize.Model;
using Garnevex.Logistics.Sdk.Common;

namespace Garnevex.Logistics.Sdk.Authorize
{
    public interface IAuthorizeProvider
    {
        AuthorizeInfo GetAuthorizeInfo(string shopAccount, PlatformTypeEnum platformType);
    }
}
