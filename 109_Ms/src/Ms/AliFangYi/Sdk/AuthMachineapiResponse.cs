/*
 * Result of the authorization check, read from the alibaba_seaking_authmachineapi_response key;
 * when only error_response comes back, that wrapper stays null and result cannot be read.
 */
namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 授权
    /// </summary>
    public class AuthMachineapiResponse : ErrorBase
    {
        public Alibaba_Seaking_Authmachineapi_Response alibaba_seaking_authmachineapi_response { get; set; }

        /// <summary>
        /// alibaba_seaking_authmachineapi_response
        /// </summary>
        public class Alibaba_Seaking_Authmachineapi_Response
        {
            /// <summary>
            /// 鉴权是否成功
            /// </summary>
            public bool result { get; set; }
        }
    }
}
