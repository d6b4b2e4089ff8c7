namespace Ms.AliFangYi.Sdk
{
    /// <summary>
    /// 图片翻译结果服务
    /// </summary>
    public class ImagetranslateResultResponse : ErrorBase
    {
        /// <summary>
        /// Null when the call failed; finished_count against total shows progress while polling.
        /// </summary>
        public Alibaba_Seaking_Imagetranslate_Result_Response alibaba_seaking_imagetranslate_result_response { get; set; }


        /// <summary>
        /// alibaba_seaking_imagetranslate_result_response
        /// </summary>
        public class Alibaba_Seaking_Imagetranslate_Result_Response
        {
            /// <summary>
            /// result
            /// </summary>
            public ImagetranslateResult result { get; set; }

            /// <summary>
            /// request_id
            /// </summary>
            public string request_id { get; set; }
        }


        /// <summary>
        /// result
        /// </summary>
        public class ImagetranslateResult
        {
            /// <summary>
            /// 处理完成的商品数量
            /// </summary>
            public int finished_count { get; set; }

            /// <summary>
            /// 标题改写任务的状态
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// task_result_detail_list
            /// </summary>
            public Task_Result_Detail_List task_result_detail_list { get; set; }

            /// <summary>
            /// 任务改写的总量
            /// </summary>
            public int total { get; set; }
        }

        /// <summary>
        /// task_result_detail_list
        /// </summary>
        public class Task_Result_Detail_List
        {
            /// <summary>
            /// task_result_detail_dto
            /// </summary>
            public Task_Result_Detail_Dto[] task_result_detail_dto { get; set; }
        }

        /// <summary>
        /// task_result_detail_dto
        /// </summary>
        public class Task_Result_Detail_Dto
        {
            /// <summary>
            /// 商品的批量改写顺序
            /// </summary>
            public int idx { get; set; }

            /// <summary>
            /// 任务的处理状态
            /// </summary>
            public string status { get; set; }

            /// <summary>
            /// 图片翻译结果
            /// </summary>
            public string result { get; set; }
        }

    }
}
