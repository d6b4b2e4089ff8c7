namespace Garnevex.Logistics.Sdk.Logistics.PFCExpress
{
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class BindTrackingDetailResponseBody
    {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string BindTrackingDetailResult;
        
        public BindTrackingDetailResponseBody()
        {
        }
        
        public BindTrackingDetailResponseBody(string BindTrackingDetailResult)
        {
            this.BindTrackingDetailResult = BindTrackingDetailResult;
        }
    }
}
