/*
 * Wraps the timed watermark task endpoints. Each method builds a URL from a
 * WatermarkTemplateApiHelper address plus query parameters and sends it through
 * WatermarkTemplateApiHelper.Post, with an empty body for GET calls or a JSON body for POST calls.
 * The reply goes to CheckIsSuccess, which yields the parsed JObject. The two readers map the
 * "Data" array field by field into WatermarkTaskInfo or WatermarkTaskDetail objects, and
 * GetWatermark returns "Data" as a bool. The remaining calls treat a false "Data" as failure and
 * throw an Exception carrying "ErrorMessage" or a fixed fallback text. The class holds no fields,
 * so one instance can serve every call in any order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.WatermarkTemplate
{
    public class TimeWatermarkApi
    {
        public TimeWatermarkApi()
        {
        }

        /// <summary>
        /// Fetches all tasks of one shop. The shop id travels only in the query string, so the
        /// returned objects keep ShopId at 0 and leave Details and Index unset, while ShopIdentity
        /// is read from the reply.
        /// </summary>
        public List<WatermarkTaskInfo> GetTaskInfo(int ShopId)
        {
            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkGetTaskInfoUrl + string.Format("?shopId={0}", ShopId), "", "GET");
            JObject jsonObject;

            var result = new List<WatermarkTaskInfo>();
            // When CheckIsSuccess reports failure, the method returns the empty list created
            // above, never null, so callers can enumerate the result without a null check.
            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                // A null Data value and an empty array both leave the list empty, because the loop
                // only runs when there is at least one item.
                var data = jsonObject["Data"].Value<JArray>();
                if (data != null && data.Any())
                {
                    foreach (var item in data)
                    {
                        var watermarkTaskInfo = new WatermarkTaskInfo();
                        watermarkTaskInfo.CreateTime = item.Value<DateTime>("CreateTime");
                        watermarkTaskInfo.Id = item.Value<int>("Id");
                        watermarkTaskInfo.BeginTime = item.Value<DateTime>("BeginTime");
                        watermarkTaskInfo.EndTime = item.Value<DateTime>("EndTime");
                        watermarkTaskInfo.TaskName = item.Value<string>("TaskName");
                        watermarkTaskInfo.TaskRemark = item.Value<string>("TaskRemark");
                        watermarkTaskInfo.WatermarkTemplatesId = item.Value<int>("WatermarkTemplatesId");
                        watermarkTaskInfo.WatermarkType = item.Value<string>("WatermarkType").ToEmun<WatermarkType>(WatermarkType.common);
                        // MainFigureConfiguration arrives as a JSON string nested inside the item,
                        // for example "[1,3]", and is parsed a second time into a list of ints.
                        // Add and Update serialize the list back to a string the same way.
                        watermarkTaskInfo.MainFigureConfiguration = JsonConvert.DeserializeObject<List<int>>(item.Value<string>("MainFigureConfiguration"));
                        // The five counters are copied exactly as the server reports them.
                        watermarkTaskInfo.TotalQuantity = item.Value<int>("TotalQuantity");
                        watermarkTaskInfo.ReductionSuccessQuantity = item.Value<int>("ReductionSuccessQuantity");
                        watermarkTaskInfo.ReductionFailQuantity = item.Value<int>("ReductionFailQuantity");
                        watermarkTaskInfo.ExcuteSuccessQuantity = item.Value<int>("ExcuteSuccessQuantity");
                        watermarkTaskInfo.ExcuteFailQuantity = item.Value<int>("ExcuteFailQuantity");
                        watermarkTaskInfo.ShopIdentity = item.Value<string>("ShopIdentity");
                        result.Add(watermarkTaskInfo);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like GetTaskInfo, this treats a null "Data" as no details.
        /// </summary>
        public List<WatermarkTaskDetail> GetTaskDetails(int taskId)
        {
            var result = new List<WatermarkTaskDetail>();
            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkGetTaskDetailsUrl + string.Format("?taskId={0}", taskId), "", "GET");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                var data = jsonObject["Data"].Value<JArray>();
                foreach (var item in data ?? new JArray())
                {
                    var watermarkTaskDetail = new WatermarkTaskDetail();

                    // ProductId is read as a long, while the Id of the detail row itself is an
                    // int.
                    watermarkTaskDetail.ProductId = item.Value<long>("ProductId");
                    watermarkTaskDetail.Id = item.Value<int>("Id");
                    watermarkTaskDetail.ExecutionErrorMessage = item.Value<string>("ExecutionErrorMessage");
                    watermarkTaskDetail.ReductionErrorMessage = item.Value<string>("ReductionErrorMessage");
                    watermarkTaskDetail.Title = item.Value<string>("Title");
                    watermarkTaskDetail.Image = item.Value<string>("Image");
                    // Enum.Parse accepts a member name or a numeric string and is case-sensitive.
                    // It throws on null or on text that matches no TaskExecutionStatus member,
                    // which aborts the whole list rather than skipping one row. ReductionStatus
                    // below is parsed into the same enum.
                    watermarkTaskDetail.ExecutionStatus = (TaskExecutionStatus)Enum.Parse(typeof(TaskExecutionStatus), item.Value<string>("ExecutionStatus"));
                    watermarkTaskDetail.ReductionStatus = (TaskExecutionStatus)Enum.Parse(typeof(TaskExecutionStatus), item.Value<string>("ReductionStatus"));

                    result.Add(watermarkTaskDetail);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the server's boolean Data for the given template id and type, or false when
        /// CheckIsSuccess reports failure. Unlike the methods below, a false Data is returned as
        /// false, not thrown.
        /// </summary>
        public bool GetWatermark(int watermarkTemplateId, WatermarkType watermarkType)
        {
            JObject jsonObject;

            // string.Format writes the enum by its member name, so watermarkType is sent as text
            // such as "common". The literal "1" is appended to GetWatermarkUrl before the query
            // string.
            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.GetWatermarkUrl + string.Format("1?watermarkTemplateId={0}&watermarkType={1}", watermarkTemplateId, watermarkType), "", "GET");
            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
                return jsonObject["Data"].Value<bool>();
            return false;
        }

        /// <summary>
        /// Requests an immediate restore for one task. A false Data becomes an Exception whose
        /// message is the server's ErrorMessage, or a fixed text when that is blank, so callers
        /// learn of this failure only by catching.
        /// </summary>
        public bool ImmediatelyRestore(int taskId)
        {
            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.ImmediatelyRestoreUrl + string.Format("?taskId={0}", taskId), "", "GET");

            // CheckIsSuccess throws with the server's message when the call fails, so true is
            // returned only for a success.
            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();

                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    // IsNullOrWhiteSpace also replaces an ErrorMessage made only of spaces, so the
                    // thrown message is never blank.
                    if (string.IsNullOrWhiteSpace(message)) message = "立即还原失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Retries a task's failed publishing for the given status. For taskId 7 the query becomes
        /// "?taskId=7&amp;status=" followed by the TaskExecutionStatus member name.
        /// </summary>
        public bool RetryPublishError( int taskId, TaskExecutionStatus status)
        {
            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.RetryPublishErrorUrl + string.Format("?taskId={0}&status={1}", taskId, status), "", "GET");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();

                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "操作失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Same request shape and false-Data rule as RetryPublishError, but sent to
        /// RetryRestoreErroreUrl.
        /// </summary>
        public bool RetryRestoreError( int taskId, TaskExecutionStatus status)
        {
            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.RetryRestoreErroreUrl + string.Format("?taskId={0}&status={1}", taskId, status), "", "GET");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();

                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "操作失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a task. Newtonsoft turns the anonymous object's property names into the JSON
        /// keys, so renaming one changes what the server receives. Id, Index and the five counters
        /// are left out, and Details is sent as a nested array.
        /// </summary>
        public bool Add(WatermarkTaskInfo watermarkTask)
        {
            // Trim() runs on TaskName while this object is built, so a null name throws
            // NullReferenceException before any request is made. MainFigureConfiguration is sent
            // as a JSON string inside the JSON, so [1,3] travels as "[1,3]".
            var model = new
            {
                watermarkTask.BeginTime
                ,
                watermarkTask.EndTime
                ,
                watermarkTask.CreateTime
                ,
                TaskName = watermarkTask.TaskName.Trim()
                ,
                watermarkTask.TaskRemark
                ,
                watermarkTask.WatermarkTemplatesId
                ,
                watermarkTask.WatermarkType
                ,
                MainFigureConfiguration = JsonConvert.SerializeObject(watermarkTask.MainFigureConfiguration)
                ,
                watermarkTask.ShopId
                ,
                watermarkTask.ShopIdentity
                ,
                Details = watermarkTask.Details
            };

            JObject jsonObject;

            // The serialized model is the POST body, and the URL carries no query string.
            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkAddUrl, JsonConvert.SerializeObject(model), "POST");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();
                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "添加任务失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Adds products to an existing task. taskId goes in the query string, and the whole
        /// details array is serialized as the body.
        /// </summary>
        public bool AddProduct(WatermarkTaskDetail[] taskDetails, int taskId)
        {
            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkAddProductUrl + string.Format("?taskId={0}", taskId), JsonConvert.SerializeObject(taskDetails), "POST");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();
                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "添加产品失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Deletes detail rows of a task. The body is a JSON array of ids such as [4,9], taskId
        /// rides in the query string, and an empty array is still sent.
        /// </summary>
        public bool Delete(int[] taskDetailIds, int taskId)
        {
            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkDeleteUrl + string.Format("?taskId={0}", taskId), JsonConvert.SerializeObject(taskDetailIds), "POST");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();
                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "删除任务失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Same payload as Add plus the task's Id, posted to TimeWatermarkUpdateUrl. The same
        /// TaskName trim applies, so a null name throws here too.
        /// </summary>
        public bool Update(WatermarkTaskInfo watermarkTask)
        {
            var model = new
            {
                watermarkTask.BeginTime
                ,
                watermarkTask.EndTime
                ,
                watermarkTask.CreateTime
                ,
                TaskName = watermarkTask.TaskName.Trim()
                ,
                watermarkTask.TaskRemark
                ,
                watermarkTask.WatermarkTemplatesId
                ,
                watermarkTask.WatermarkType
                ,
                MainFigureConfiguration = JsonConvert.SerializeObject(watermarkTask.MainFigureConfiguration)
                ,
                watermarkTask.ShopId
                ,
                watermarkTask.ShopIdentity
                ,
                Details = watermarkTask.Details
                ,
                watermarkTask.Id
            };

            JObject jsonObject;

            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkUpdateUrl, JsonConvert.SerializeObject(model), "POST");

            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();
                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "更新任务失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

        /// <summary>
        /// Cancels a task with a GET that carries only taskId. Failure handling matches the other
        /// write calls.
        /// </summary>
        public bool Cancel(int taskId)
        {
            JObject jsonObject;
            string response = WatermarkTemplateApiHelper.Post(WatermarkTemplateApiHelper.TimeWatermarkCancelUrl + string.Format("?taskId={0}", taskId), "", "GET");
            if (WatermarkTemplateApiHelper.CheckIsSuccess(response, out jsonObject))
            {
                bool data = jsonObject["Data"].Value<bool>();
                if (!data)
                {
                    string message = jsonObject["ErrorMessage"].Value<string>();
                    if (string.IsNullOrWhiteSpace(message)) message = "取消任务失败！";
                    throw new Exception(message);
                }
            }
            return true;
        }

    }
}
