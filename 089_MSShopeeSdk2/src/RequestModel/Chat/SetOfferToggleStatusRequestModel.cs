namespace MS.Shopee.Sdk2.RequestModel.Chat
{
    public class SetOfferToggleStatusRequestModel
    {
        /// <summary>
        /// must be on or off
        /// </summary>
        public string make_offer_status { get; set; }
    }
}
