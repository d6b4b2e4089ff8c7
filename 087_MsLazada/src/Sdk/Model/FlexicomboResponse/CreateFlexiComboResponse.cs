/*
 * ResponseBase fields plus a single long value in data.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.FlexicomboResponse
{
    public class CreateFlexiComboResponse : ResponseBase
    {
        public long data { get; set; }
    }
}
