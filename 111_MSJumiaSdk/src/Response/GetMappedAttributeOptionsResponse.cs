/*
 * Adds nothing to ErrorBase, so only an ErrorResponse body deserializes into it.
 */
namespace MS.Jumia.Sdk.Response
{
    public class GetMappedAttributeOptionsResponse : ErrorBase
    {
    }
}
