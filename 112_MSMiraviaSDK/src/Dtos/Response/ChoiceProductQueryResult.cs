/*
 * Wraps the queried one-stop-service product and reuses the request-side DTO type for the reply.
 */
using MS.Miravia.SDK.Dtos.Request;

namespace MS.Miravia.SDK.Dtos.Response
{
    public class ChoiceProductQueryResult
    {
        public one_stop_service_product_dto one_stop_service_product_dto { get; set; }
    }
}
