/*
 * Reuses every field of GetBigbagPdfLableReq unchanged under a separate request type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Request
{
    public class GetLazadaBigbagInfoReq : GetBigbagPdfLableReq
    {
    }
}
