/*
 * Wraps remote calls for title rewriting, image translation, image recognition, feedback and task
 * reporting behind one lazily created shared instance. Each public method turns the caller's items
 * into a request DTO, fetches a token from HwApiHelper.GetHwToken where the request carries one,
 * and sends it through the ITranslateApi client. ErrorBase turns a null response or a non-null
 * error_response into an Exception. The submit methods return a task id that the matching result
 * method queries, and Report with ReportConvert links such ids to a product.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.BasicLibrary.MelroDex.Entity;
using JSON.GTA.Entity;
using Ms.AliFangYi.Sdk;
using GTA.Alitranslate.Http.SDK;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.MelroDex
{
    public class MelroDexHttp
    {
        private AliTranslateApi aliTranslateApi;
        /// <summary>
        /// Client through which every request in this class is sent.
        /// </summary>
        private ITranslateApi translateModel;
        /// <summary>
        /// UserName and password are copied from AppContext when the instance is built; later
        /// changes to the account are not picked up by an existing instance.
        /// </summary>
        private String UserName = "";
        private string password = "";
        /// <summary>
        /// Public and still empty when the constructor passes it to the client; the methods put a
        /// fresh token in each request instead.
        /// </summary>
        public string token = "";

        #region 构造函数

        /// <summary>
        /// Shared instance returned by CreateInstance. The catch blocks below can replace it with a
        /// new object.
        /// </summary>
        private static MelroDexHttp _melroDexHttp;

        /// <summary>
        /// Creates the instance on the first call and returns the same object on every later call,
        /// so account values are read from AppContext only at that first call.
        /// </summary>
        public static MelroDexHttp CreateInstance()
        {
            if (_melroDexHttp == null)
            {
                _melroDexHttp = new MelroDexHttp();
            }
            return _melroDexHttp;
        }

        /// <summary>
        /// Private so that instances come only from CreateInstance or from the catch blocks. The
        /// client is given the login API base address with any trailing slash removed.
        /// </summary>
        private MelroDexHttp()
        {
            UserName = AppContext.AccountName;
            password = AppContext.AccountPassword;
            aliTranslateApi = new AliTranslateApi();
            translateModel = new TranslateApi(HwApiHelper.loginApi.TrimEnd('/'), token);
        }

        #endregion 构造函数

        #region 标题图片

        /// <summary>
        /// 标题智能改写提交
        /// </summary>
        /// <param name="rewrites"></param>
        /// <returns></returns>
        public long TitleRewriteSubmit(List<TitleRewrite> rewrites)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // Null or empty input is rejected at once. The catch block passes the message
                    // on in a new Exception.
                    if (rewrites == null || !rewrites.Any())
                    {
                        throw new Exception("请求数据不能为空!");
                    }
                    string token = HwApiHelper.GetHwToken();
                    if (rewrites != null && rewrites.Any())
                    {
                        List<TitleRewriteDetailList> titleRewriteDetailLists = new List<TitleRewriteDetailList>();
                        foreach (var item in rewrites)
                        {
                            // Each rewrite becomes one detail row carrying its Idx. Enum languages
                            // are sent as their ToString names, and the platform goes through
                            // HwApiHelper.GetPlatfrom.
                            titleRewriteDetailLists.Add(new TitleRewriteDetailList()
                            {
                                category_id = item.CategoryId,
                                category_name = item.CategoryName,
                                idx = item.Idx,
                                image_url = item.ImageUrl,
                                platform = HwApiHelper.GetPlatfrom(item.Platform),
                                product_id = item.ProductId,
                                source_lang = item.SourceLang.ToString(),
                                target_lang = item.TargetLang.ToString(),
                                title = item.Title
                            });
                        }
                        TitleRewriteSubmitRequest request = new TitleRewriteSubmitRequest { Token = token, title_rewrite_detail_list = titleRewriteDetailLists };

                        TitleRewriteSubmitResponse response = translateModel.TitleRewriteSubmit(request);
                        if (response == null)
                        {
                            throw new Exception("接口请求异常!");
                        }
                        // ErrorBase throws when the service returned an error object, so the task
                        // id below is read only from a response without one.
                        ErrorBase(response.error_response);
                        // A missing inner response or task id yields 0, the same value
                        // TitleRewriteResult rejects as invalid.
                        return response?.alibaba_seaking_titlerewrite_submit_response?.task_id ?? 0;
                    }
                    return 0;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    // Callers receive a plain Exception carrying only the message text, such as
                    // the "code:msg" form built by ErrorBase; the original exception type is not
                    // kept.
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Does nothing for null. Otherwise it throws with "code:msg" followed by
        /// "sub_code:sub_msg" on the next line. With code 401 and msg 授权异常, the message starts with
        /// "401:授权异常", which is the text the catch blocks look for.
        /// </summary>
        private void ErrorBase(ErrorBase.Error_Response error)
        {
            if (error == null)
                return;

            throw new Exception($"{error.code}:{error.msg}\r\n{error.sub_code}:{error.sub_msg}");

        }

        /// <summary>
        /// 标题智能改写结果查询
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public List<TaskResult> TitleRewriteResult(long taskId)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // Rejects 0, the value the submit methods return when no id came back.
                    if (taskId == 0)
                    {
                        throw new Exception($"任务Id{taskId}无效");
                    }
                    List<TaskResult> taskResults = new List<TaskResult>();
                    string token = HwApiHelper.GetHwToken();
                    TitlerewriteResultResponse response = translateModel.TitlerewriteResult(new TitlerewriteResultRequest
                    {
                        task_id = taskId,
                        token = token
                    });
                    if (response == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(response.error_response);
                    // Walks the nested response with null-conditional access, so any missing level
                    // gives an empty list rather than an error.
                    var title_list = response?.alibaba_seaking_titlerewrite_result_response?.result?.task_result_detail_list?.task_result_detail_dto;

                    if (title_list != null && title_list.Any())
                    {
                        foreach (var item in title_list)
                        {
                            // Each result row keeps the service's idx, status and result. The rows
                            // come back in the order the service sent them.
                            taskResults.Add(new TaskResult()
                            {
                                idx = item.idx,
                                status = item.status,
                                result = item.result
                            });
                        }
                    }
                    return taskResults;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 图片翻译提交
        /// </summary>
        /// <param name="lates"></param>
        /// <returns></returns>
        public long ImagetranslateSubmit(List<Imagetranslate> lates)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // Empty or null input throws before any token is fetched or any call is made.
                    if (lates == null || !lates.Any())
                    {
                        throw new Exception("请求数据不能为空!");
                    }
                    string token = HwApiHelper.GetHwToken();
                    List<ImageTranslateDetailList> imageTranslateDetailLists = new List<ImageTranslateDetailList>();
                    foreach (var item in lates)
                    {
                        // Image rows carry no title, category or product id, unlike title rewrite
                        // rows.
                        imageTranslateDetailLists.Add(new ImageTranslateDetailList()
                        {
                            idx = item.Idx,
                            image_url = item.ImageUrl,
                            platform = HwApiHelper.GetPlatfrom(item.Platform),
                            source_lang = item.SourceLang.ToString(),
                            target_lang = item.TargetLang.ToString()
                        });
                    }
                    ImagetranslateSubmitRequest request = new ImagetranslateSubmitRequest
                    {
                        token = token,
                        image_translate_detail_list = imageTranslateDetailLists
                    };
                    ImagetranslateSubmitResponse response = translateModel.ImagetranslateSubmit(request);
                    if (response == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(response.error_response);
                    // The response is already known to be non-null here, and a missing inner
                    // response or task id yields 0.
                    return response.alibaba_seaking_imagetranslate_submit_response?.task_id ?? 0;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 图片翻译结果查询
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public List<TaskResult> ImagetranslateResult(long taskId)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    if (taskId == 0)
                    {
                        throw new Exception($"任务Id{taskId}无效");
                    }
                    List<TaskResult> taskResults = new List<TaskResult>();
                    string token = HwApiHelper.GetHwToken();
                    ImagetranslateResultResponse response = translateModel.ImagetranslateResult(new ImagetranslateResultRequest
                    {
                        task_id = taskId,
                        token = token
                    });
                    if (response == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(response.error_response);
                    // Uses the same nested null-safe walk as TitleRewriteResult, so an absent
                    // detail list returns an empty list.
                    var image_list = response?.alibaba_seaking_imagetranslate_result_response?.result?.task_result_detail_list?.task_result_detail_dto;

                    if (image_list != null && image_list.Any())
                    {
                        foreach (var item in image_list)
                        {
                            taskResults.Add(new TaskResult()
                            {
                                idx = item.idx,
                                result = item.result,
                                status = item.status
                            });
                        }
                    }
                    return taskResults;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// 任务上报关联产品数据
        /// </summary>
        /// <param name="taskType"></param>
        /// <param name="details"></param>
        public bool TaskReport(TaskTypeEnum taskType, List<ReportProductDetail> details)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // A report needs at least one product row, otherwise it throws.
                    if (details == null || !details.Any())
                    {
                        throw new Exception("任务Id关联产品数据不能为空!");
                    }
                    List<ReportDetail> reportDetails = new List<ReportDetail>();
                    foreach (var item in details)
                    {
                        //此处不做空判断因为认为数据已经全部处理
                        reportDetails.Add(new ReportDetail()
                        {
                            idx = item.Idx,
                            product_id = item.ProductId,
                            task_id = item.TaskId,
                            platform = HwApiHelper.GetPlatfrom(item.platform)
                        });
                    }
                    // The token is fetched only after every detail row has been built.
                    string token = HwApiHelper.GetHwToken();
                    TaskReportRequest request = new TaskReportRequest
                    {
                        task_type = taskType.ToString(),
                        token = token,
                        report_detail = reportDetails
                    };

                    TaskReportResponse response = translateModel.TaskReport(request);
                    if (response == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(response.error_response);
                    // Returns the service's result flag, or false when the response carries none.
                    return response.alibaba_seaking_task_report_response?.result ?? false;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        ///  获取产品主图图片翻译Id
        /// </summary>
        /// <param name="url"></param>

        /// <returns></returns>
        public string Imagerecognize(OnlineShop CurrentShop, String url, long productId)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // Sends no token. The caller is identified by the online account's member id
                    // plus the shop's platform, shop identity and product id.
                    ImagerecognizeResponse response = translateModel.Imagerecognize(new ImagerecognizeRequest
                    {
                        url = url,
                        identifier = AppContext.OnlineAccount.GetMemberId(),
                        extra = new Extra
                        {
                            platform = HwApiHelper.GetPlatfrom(CurrentShop.ShopType),
                            sub_identifier = CurrentShop.ShopIdentity,
                            sub_identify_type = HwApiHelper.GetPlatfrom(CurrentShop.ShopType),
                            product_id = productId.ToString(),
                        },
                    });

                    if (response == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(response.error_response);

                    // Returns the service's result string from the recognize response.
                    return response.alibaba_seaking_imagerecognize_response.result;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    // This method, Feedback and ReportConvert rethrow the original exception
                    // unchanged, while the earlier methods wrap only its message.
                    throw;
                }
            }
        }

        #endregion 标题图片

        #region 执行标题，图片任务时IdRequest 接口-----暂时不需要执行

        /// <summary>
        /// 绑定 当前产品id与调用海旺接口的Id
        /// </summary>
        /// <param name="CurrentShop">当前的店铺</param>
        /// <param name="productId">真实的产品的Id</param>
        /// <param name="InvokeapiNames"></param>

        public void Feedback(OnlineShop CurrentShop, long productId, params APiNameEnum[] InvokeapiNames)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // Returns without any call when the product id is not positive or no API names
                    // were given.
                    if (productId <= 0 || !InvokeapiNames.IsEmptyAndGreaterThanZero())
                    {
                        return;
                    }

                    var response = translateModel.Feedback(new FeedbackRequest
                    {
                        platform = HwApiHelper.GetPlatfrom(CurrentShop.ShopType),
                        identifier = AppContext.OnlineAccount.GetMemberId(),
                        sub_identifier_type = HwApiHelper.GetPlatfrom(CurrentShop.ShopType),
                        product_id = productId.ToString(),
                        invoke_api_name = String.Join(",", InvokeapiNames.Select(o => DisplayHelper.GetDisplayName(o))),
                        sub_identifier = string.IsNullOrWhiteSpace(HwApiHelper.GetPlatfrom(CurrentShop.ShopType)) ? "" : CurrentShop.ShopIdentity,
                    });
                    if (response == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(response.error_response);
                    // The response carries no data the caller needs, so success ends here without
                    // a value.
                    return;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// 上报与产品关联(海旺接口产生的id与真实产品Id)  给产品关联上这些信息，这个时候提交需要是全部 关联标题翻译Id和图片翻译Id
        /// </summary>
        /// <param name="CurrentShop">当前的店铺</param>
        /// <param name="productId">真实的产品的Id</param>

        public void Report(OnlineShop CurrentShop, long productId, Dictionary<long, TaskTypeEnum> keyValues)
        {
            // Returns without reporting when the product id is not positive or the dictionary has
            // no entries.
            if (productId <= 0 || !keyValues.IsEmptyAndGreaterThanZero())
            {
                return;
            }
            List<string> errors = new List<string>();
            List<long> titleIdrequestIds = new List<long>();
            List<long> imageTranslateIds = new List<long>();
            // Splits task ids by type. Entries with a type other than title or image are dropped.
            foreach (var item in keyValues)
            {
                switch (item.Value)
                {
                    case TaskTypeEnum.title:
                        titleIdrequestIds.Add(item.Key);
                        break;

                    case TaskTypeEnum.image:
                        imageTranslateIds.Add(item.Key);
                        break;
                }
            }
            // Each group is reported separately and any failure is collected, so a failing title
            // report does not prevent the image report.
            if (titleIdrequestIds.IsEmptyAndGreaterThanZero())
            {
                try
                {
                    ReportConvert(CurrentShop, productId, titleIdrequestIds, TaskTypeEnum.title);
                }
                catch (Exception ex)
                {
                    errors.Add(ex.Message);
                }
            }
            if (imageTranslateIds.IsEmptyAndGreaterThanZero())
            {
                try
                {
                    ReportConvert(CurrentShop, productId, imageTranslateIds, TaskTypeEnum.image);
                }
                catch (Exception ex)
                {
                    errors.Add(ex.Message);
                }
            }
            // Throws once at the end with every collected message on its own line. For example, if
            // both reports fail, the message has two lines.
            if (errors.IsEmptyAndGreaterThanZero())
            {
                throw new Exception(string.Join("\r\n", errors));
            }
        }

        /// <summary>
        /// 上报
        /// </summary>
        /// <param name="CurrentShop"></param>
        /// <param name="productId"></param>
        /// <param name="list"></param>
        /// <param name="taskTypeEnum"></param>
        public void ReportConvert(OnlineShop CurrentShop, long productId, List<long> list, TaskTypeEnum taskTypeEnum)
        {
            int requestCount = 0;
            while (true)
            {
                try
                {
                    // Unlike TaskReport, these rows carry no idx. Every row shares the same
                    // product id and shop platform and differs only in task id.
                    List<ReportDetail> reportDetails = new List<ReportDetail>();
                    foreach (var item in list)
                    {
                        reportDetails.Add(new ReportDetail()
                        {
                            platform = HwApiHelper.GetPlatfrom(CurrentShop.ShopType),
                            product_id = productId,
                            task_id = item
                        });
                    }
                    // A fresh token is fetched for each attempt, and the task type is sent as the
                    // enum name, either "title" or "image" from Report.
                    TaskReportResponse responseModel = translateModel.TaskReport(new TaskReportRequest()
                    {
                        report_detail = reportDetails,
                        token = HwApiHelper.GetHwToken(),
                        task_type = taskTypeEnum.ToString()
                    });
                    if (responseModel == null)
                    {
                        throw new Exception("接口请求异常!");
                    }
                    ErrorBase(responseModel.error_response);
                    // Success returns nothing; only ErrorBase or a null response signals failure.
                    return;
                }
                catch (Exception ex)
                {
                    //授权异常重新授权
                    if (ex.Message.Contains("401:授权异常") && requestCount < 0)
                    {
                        requestCount++;
                        _melroDexHttp = new MelroDexHttp();
                        continue;
                    }
                    throw;
                }
            }
        }

        #endregion 
    }
}
