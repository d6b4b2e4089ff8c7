using Newtonsoft.Json;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace JSON.GTA.Logistics.HY_express.Service
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public partial class ServiceEntranceRequest
    {
        [MessageBodyMemberAttribute(Name = "ServiceEntrance", Namespace = "http://tempuri.org/", Order = 0)]
        public ServiceEntranceRequestBody Body;

        public ServiceEntranceRequest()
        {
        }

        public ServiceEntranceRequest(ServiceEntranceRequestBody Body)
        {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://tempuri.org/")]
    public partial class ServiceEntranceRequestBody
    {
        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string appToken;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 1)]
        public string appKey;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 2)]
        public string serviceMethod;

        [DataMemberAttribute(EmitDefaultValue = false, Order = 3)]
        public string paramsJson;

        public ServiceEntranceRequestBody()
        {
        }

        public ServiceEntranceRequestBody(string appToken, string appKey, string serviceMethod, string paramsJson)
        {
            this.appToken = appToken;
            this.appKey = appKey;
            this.serviceMethod = serviceMethod;
            this.paramsJson = paramsJson;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [MessageContractAttribute(IsWrapped = false)]
    public partial class ServiceEntranceResponse
    {
        [MessageBodyMemberAttribute(Name = "ServiceEntranceResponse", Namespace = "http://tempuri.org/", Order = 0)]
        public ServiceEntranceResponseBody Body;

        public ServiceEntranceResponse()
        {
        }

        public ServiceEntranceResponse(ServiceEntranceResponseBody Body)
        {
            this.Body = Body;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://tempuri.org/")]
    public partial class ServiceEntranceResponseBody
    {
        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string ServiceEntranceResult;

        public ServiceEntranceResponseBody()
        {
        }

        public ServiceEntranceResponseBody(string ServiceEntranceResult)
        {
            this.ServiceEntranceResult = ServiceEntranceResult;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PublicServiceSoapClient : System.ServiceModel.ClientBase<PublicServiceSoap>, PublicServiceSoap
    {

        public PublicServiceSoapClient()
        {
        }

        public PublicServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public PublicServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public PublicServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public PublicServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ServiceEntranceResponse PublicServiceSoap.ServiceEntrance(ServiceEntranceRequest request)
        {
            return base.Channel.ServiceEntrance(request);
        }

        public string ServiceEntrance(string appToken, string appKey, string serviceMethod, string paramsJson)
        {
            ServiceEntranceRequest inValue = new ServiceEntranceRequest();
            inValue.Body = new ServiceEntranceRequestBody();
            inValue.Body.appToken = appToken;
            inValue.Body.appKey = appKey;
            inValue.Body.serviceMethod = serviceMethod;
            inValue.Body.paramsJson = paramsJson;
            ServiceEntranceResponse retVal = ((PublicServiceSoap)(this)).ServiceEntrance(inValue);
            return retVal.Body.ServiceEntranceResult;
        }
    }
}
