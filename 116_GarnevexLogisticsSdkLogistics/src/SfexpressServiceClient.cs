using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Garnevex.Logistics.Sdk.Logistics
{
    /// <summary>
    /// 顺丰国际 sfexpressService 的 SOAP 契约：报文 xml 与校验码 verifyCode，返回报文
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace = "http://appservice.sfexpress.business.ieca.sf.com/", ConfigurationName = "SFHLExpress.SfexpressService")]
    public interface SfexpressService
    {
        [OperationContract(Action = "", ReplyAction = "*")]
        [return: MessageParameter(Name = "return")]
        [XmlSerializerFormat(Style = OperationFormatStyle.Rpc, Use = OperationFormatUse.Literal)]
        string sfexpressService(string xml, string verifyCode);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SfexpressServiceClient : ClientBase<SfexpressService>, SfexpressService
    {
        public SfexpressServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public string sfexpressService(string xml, string verifyCode) => Channel.sfexpressService(xml, verifyCode);
    }
}
