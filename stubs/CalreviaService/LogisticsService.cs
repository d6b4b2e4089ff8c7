// Stand-in for the Calrevia carrier's WCF service reference (LogisticsService.svc), which no file holds: the
// client proxy and the data contracts its callers use, as a service reference would generate them. No file
// gives the service's contract names, so these take the generator's defaults (tempuri.org, the data contract
// namespace of this CLR namespace). Compiled into part 032.
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace JSON.GTA.Logistics.Calrevia.Service
{
    [DataContract]
    public class LogisticsOrder
    {
        [DataMember] public string OrderId { get; set; }
        [DataMember] public string Id { get; set; }
        [DataMember] public string TrackingNumber { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Mobile { get; set; }
        [DataMember] public string Phone { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Street { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string Province { get; set; }
        [DataMember] public string Postcode { get; set; }
        [DataMember] public string Country { get; set; }
        [DataMember] public double DeclareAmount { get; set; }
        [DataMember] public double DeclareWeight { get; set; }
        [DataMember] public string Remark { get; set; }
        [DataMember] public string ShippingWay { get; set; }
        [DataMember] public string TaxID { get; set; }
        [DataMember] public LogisticsOrderProduct[] Products { get; set; }
    }

    [DataContract]
    public class LogisticsOrderProduct
    {
        [DataMember] public string GoodsCn { get; set; }
        [DataMember] public string GoodsEn { get; set; }
        [DataMember] public string HsCode { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public int Qtd { get; set; }
        [DataMember] public string Remark { get; set; }
        [DataMember] public string Sku { get; set; }
        [DataMember] public string SkuPriperties { get; set; }
        [DataMember] public double TotalWeight { get; set; }
        [DataMember] public string Unit { get; set; }
        [DataMember] public double UnitPrice { get; set; }
    }

    /// <summary>
    /// What the service answers for an order: the tracking number and the post account it was given.
    /// </summary>
    [DataContract]
    public class LogisticsResult
    {
        [DataMember] public string TrackingNumber { get; set; }
        [DataMember] public string PostAccountId { get; set; }
        [DataMember] public string PostAccountName { get; set; }
        [DataMember] public string PostAccountAddress { get; set; }
        [DataMember] public string ReturnPostOffice { get; set; }
        [DataMember] public string ShippingWay { get; set; }
        [DataMember] public double? Weight { get; set; }
    }

    [ServiceContract(ConfigurationName = "Service.ILogisticsService")]
    public interface ILogisticsService
    {
        [OperationContract]
        LogisticsResult CreateOrder(int customerId, string key, LogisticsOrder order);

        [OperationContract]
        LogisticsResult GetLogisticsInfo(int customerId, string key, string packageCode);
    }

    public class LogisticsServiceClient : ClientBase<ILogisticsService>, ILogisticsService
    {
        public LogisticsServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public LogisticsResult CreateOrder(int customerId, string key, LogisticsOrder order)
        {
            return Channel.CreateOrder(customerId, key, order);
        }

        public LogisticsResult GetLogisticsInfo(int customerId, string key, string packageCode)
        {
            return Channel.GetLogisticsInfo(customerId, key, packageCode);
        }
    }
}
