/*
 * Same fields as GetBigbagPdfLableReq, inherited without additions, under a distinct type name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class LazadaBigbagCancelReq : GetBigbagPdfLableReq
    {
    }
}
