/*
 * Holds a waybill as the single string property BuuferBase64.
 */
namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    using Newtonsoft.Json;
    
    public class GetWaybillResponse
    {
        public string BuuferBase64
        {
            get;set;
        }
    }
}
