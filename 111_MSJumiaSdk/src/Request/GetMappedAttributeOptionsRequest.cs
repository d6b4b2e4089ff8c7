/*
 * Query model; ToValue sends the id array as JSON, for example [1,2].
 */
namespace MS.Jumia.Sdk.Request
{
    public class GetMappedAttributeOptionsRequest
    {
        public long[] AttributeOptionIdList { get; set; }
    }
}
