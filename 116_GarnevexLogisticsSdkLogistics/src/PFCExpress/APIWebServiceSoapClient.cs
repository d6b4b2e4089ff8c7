using System.ServiceModel;
using System.ServiceModel.Description;

namespace Garnevex.Logistics.Sdk.Logistics.PFCExpress
{
    /// <summary>
    /// 皇家物流 APIWebService 的 SOAP 契约（下单、取包裹、取渠道）
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "PFCExpress.APIWebServiceSoap")]
    public interface APIWebServiceSoap
    {
        [OperationContract(Action = "http://tempuri.org/InsertUpdateOrder", ReplyAction = "*")]
        string InsertUpdateOrder(string strorderinfo, string strorderproduct, string strexpress, string secretkey);

        [OperationContract(Action = "http://tempuri.org/getPackage", ReplyAction = "*")]
        string getPackage(string strordercode, string CustomerID, string secretkey);

        [OperationContract(Action = "http://tempuri.org/getChannel", ReplyAction = "*")]
        string getChannel(string secretkey);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class APIWebServiceSoapClient : ClientBase<APIWebServiceSoap>, APIWebServiceSoap
    {
        public APIWebServiceSoapClient(ServiceEndpoint endpoint) : base(endpoint)
        {
        }

        public string InsertUpdateOrder(string strorderinfo, string strorderproduct, string strexpress, string secretkey)
            => Channel.InsertUpdateOrder(strorderinfo, strorderproduct, strexpress, secretkey);

        public string getPackage(string strordercode, string CustomerID, string secretkey)
            => Channel.getPackage(strordercode, CustomerID, secretkey);

        public string getChannel(string secretkey) => Channel.getChannel(secretkey);
    }
}
