/*
 * Response for one shop's make-offer setting, given as the status string make_offer_status.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Chat
{
    using MS.Shopee.Sdk2.Enum;
    using MS.Shopee.Sdk2.RequestModel.Chat;

    public class GetOfferToggleStatusResponseModel
    {
        public int shop_id { get; set; }
        public string make_offer_status { get; set; }

    }
}
