namespace JSON.GTA.Logistics.HY_express.Service {
    
    /// <summary>
    /// The carrier's public SOAP service: one entrance that takes the method name and its JSON.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Service.PublicServiceSoap")]
    public interface PublicServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ServiceEntrance", ReplyAction="*")]
        ServiceEntranceResponse ServiceEntrance(ServiceEntranceRequest request);
    }
}
