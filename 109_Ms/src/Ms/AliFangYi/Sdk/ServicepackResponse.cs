namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 用户当前可用的集市服务套餐包
    /// </summary>
    public class ServicepackResponse : ErrorBase
    {
        /// <summary>
        /// Null when the call failed; the service pack list is nested under
        /// service_pack_list.result.
        /// </summary>
        public Alibaba_Seaking_Servicepack_Response alibaba_seaking_servicepack_response { get; set; }


        /// <summary>
        /// alibaba_seaking_servicepack_response
        /// </summary>
        public class Alibaba_Seaking_Servicepack_Response
        {
            /// <summary>
            /// service_pack_list
            /// </summary>
            public Service_Pack_List service_pack_list { get; set; }

            /// <summary>
            /// request_id
            /// </summary>
            public string request_id { get; set; }
        }

        /// <summary>
        /// service_pack_list
        /// </summary>
        public class Service_Pack_List
        {
            /// <summary>
            /// result
            /// </summary>
            public Result[] result { get; set; }
        }

        /// <summary>
        /// result
        /// </summary>
        public class Result
        {
            /// <summary>
            /// id
            /// </summary>
            public int id { get; set; }

            /// <summary>
            /// name
            /// </summary>
            public string name { get; set; }

            /// <summary>
            /// validate_to
            /// </summary>
            public string validate_to { get; set; }
        }
    }
}
