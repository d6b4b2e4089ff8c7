/*
 * Completes a video upload by its id, listing part sequence numbers and an int upload cost report.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk2.RequestModel.MediaSpace
{
    public class CompleteVideoUploadRequestModel
    {
        public string video_upload_id { get; set; }
        public List<int> part_seq_list { get; set; }
        public Report_data report_data { get; set; }
    }

    public class Report_data
    {
        public int upload_cost { get; set; }
    }
}
