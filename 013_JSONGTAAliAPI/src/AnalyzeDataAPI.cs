/*
 * Fetches daily per-product counts for a date range from the shop's remote API and returns each as
 * a map from date to count. The counts are views, add-to-cart, search exposure, sales and
 * favorites. All five methods follow one flow. They validate the paging arguments and build a
 * parameter dictionary with yyyy-MM-dd dates. Then, for each page, they call
 * ApiHelper.DownloadString with the shop held in CurrentShop, unwrap the reply and merge its
 * itemList entries. The page count is recomputed from totalItem on each successful reply. A failed
 * reply becomes an AliApiException that is rethrown tagged with the method's api name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 数据分析API
    /// </summary>
    public class AnalyzeDataAPI
    {
        /// <summary>
        /// The shop stored here is passed to every ApiHelper.DownloadString call made by the query
        /// methods below.
        /// </summary>
        public AnalyzeDataAPI(OnlineShop currentShop) { this.CurrentShop = currentShop; }

        /// <summary>
        /// 商品访问量
        /// 根据日期范围查询商品访问量。
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Dictionary<DateTime, int> GetProductViewedInfoEverydayById(long productId, DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            // totalPage starts at 1 so that a reply without totalItem ends the loop after one
            // request, because currentPage1 is then already past 1.
            int totalPage = 1;
            int currentPage1 = currentPage;
            int pageSize1 = pageSize;//每页读取条数，最大50条
            string apiName = "api.queryProductViewedInfoEverydayById";
            try
            {
                // These checks sit inside the try, but the catch only handles AliApiException, so
                // an ArgumentOutOfRangeException reaches the caller unchanged.
                if (currentPage <= 0)
                {
                    throw new ArgumentOutOfRangeException("currentPage");
                }
                // Accepted page sizes are 1 to 50. This also keeps the divisions in the page-count
                // step from dividing by zero.
                if (pageSize > 50 || pageSize <= 0)
                {
                    throw new ArgumentOutOfRangeException("pageSize");
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<DateTime, int> dateviewerList = new Dictionary<DateTime, int>();
                parameters["productId"] = productId.ToString();
                // Only the date part is sent, so any time of day on startDate or endDate is
                // dropped.
                parameters["startDate"] = startDate.ToString("yyyy-MM-dd");
                parameters["endDate"] = endDate.ToString("yyyy-MM-dd");
                // pageSize is set once for all requests, while currentPage is rewritten on each
                // pass of the loop below.
                parameters["pageSize"] = pageSize1.ToString();

                // Pages are requested from currentPage1 on, at least once, up to totalPage.
                // Starting at page 3 with 5 total pages therefore requests pages 3 to 5.
                do
                {
                    parameters["currentPage"] = currentPage1.ToString();
                    string result = ApiHelper.DownloadString(CurrentShop, apiName, parameters, 3);
                    // The reply body is read twice: first as a JSON string value, then that
                    // string's text is parsed as the actual object. This works only when the body
                    // is a JSON-encoded string that holds the object.
                    var response = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JValue>(result).ToString());
                    // IsSuccess (CommonData) accepts either a true "success" field or a true
                    // "isSuccess" field.
                    if (response.IsSuccess())
                    {
                        if (response["totalItem"] != null)
                        {
                            int totalItems = Convert.ToInt32(response["totalItem"].ToString());
                            // With zero items the break leaves the loop before itemList is read,
                            // so an empty dictionary is returned.
                            if (totalItems == 0) break;
                            // Ceiling division of totalItem by the page size. For example, 120
                            // items at 50 per page gives 120 / 50 = 2, and the remainder 20 adds
                            // one, so there are 3 pages.
                            totalPage = totalItems / pageSize1;
                            totalPage = totalItems % pageSize1 > 0 ? totalPage + 1 : totalPage;
                        }
                        foreach (JToken item in (JArray)response["itemList"])
                        {
                            if (item != null)
                            {
                                // Dictionary.Add throws ArgumentException if the same date shows
                                // up twice, including on a later page. The date is parsed with the
                                // current culture's rules.
                                dateviewerList.Add(DateTime.Parse(item["date"].ToString()), int.Parse(item["count"].ToString()));
                            }
                        }
                    }
                    else
                    {
                        // A failed reply throws with an empty error code and the raw reply text as
                        // the message. The catch below then rebuilds the exception.
                        throw new AliApiException(apiName, string.Empty, result);
                    }
                    // The loop keeps requesting while the next page number is within the page
                    // count taken from the latest reply.
                    currentPage1++;
                } while (currentPage1 <= totalPage);
                return dateviewerList;
            }
            catch (AliApiException ex)
            {
                string errorMessage = ex.ErrorMessage;
                // A new AliApiException is built from the caught one's ErrorCode and ErrorMessage
                // under this method's apiName. Any other exception type passes through untouched.
                throw new AliApiException(apiName, ex.ErrorCode, errorMessage);
            }
        }

        /// <summary>
        /// 商品加购量
        /// 根据日期范围查询商品加购量。
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Dictionary<DateTime, int> GetProductAddCartInfoEverydayById(long productId, DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            // Follows the same paging and parsing flow as GetProductViewedInfoEverydayById, but
            // against the add-to-cart endpoint.
            string apiName = "api.queryProductAddCartInfoEverydayById";
            int currentPage1 = currentPage;
            int pageSize1 = pageSize;
            int totalPage = 1;
            try
            {
                if (currentPage <= 0)
                {
                    throw new ArgumentOutOfRangeException("currentPage");
                }
                if (pageSize > 50 || pageSize <= 0)
                {
                    throw new ArgumentOutOfRangeException("pageSize");
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<DateTime, int> dateviewerList = new Dictionary<DateTime, int>();
                parameters["productId"] = productId.ToString();
                parameters["startDate"] = startDate.ToString("yyyy-MM-dd");
                parameters["endDate"] = endDate.ToString("yyyy-MM-dd");
                // pageSize and pageSize1 hold the same value here, so sending either gives the
                // same request.
                parameters["pageSize"] = pageSize.ToString();
                do
                {
                    parameters["currentPage"] = currentPage1.ToString();
                    string result = ApiHelper.DownloadString(CurrentShop, apiName, parameters, 3);
                    var response = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JValue>(result).ToString());
                    if (response.IsSuccess())
                    {
                        if (response["totalItem"] != null)
                        {
                            // Worked example: 7 items at page size 5 gives 7 / 5 = 1, and the
                            // remainder 2 adds one, so 2 pages are requested.
                            int totalItems = Convert.ToInt32(response["totalItem"].ToString());
                            if (totalItems == 0) break;
                            totalPage = totalItems / pageSize1;
                            totalPage = totalItems % pageSize1 > 0 ? totalPage + 1 : totalPage;
                        }
                        foreach (JToken item in (JArray)response["itemList"])
                        {
                            if (item != null)
                            {
                                // Null items are skipped. A repeated date still makes Add throw
                                // and ends the whole call.
                                dateviewerList.Add(DateTime.Parse(item["date"].ToString()), int.Parse(item["count"].ToString()));
                            }
                        }
                    }
                    else
                    {
                        throw new AliApiException(apiName, string.Empty, result);
                    }
                    currentPage1++;
                } while (currentPage1 <= totalPage);
                return dateviewerList;
            }
            catch (AliApiException ex)
            {
                string errorMessage = ex.ErrorMessage;
                // The rethrow keeps the code and message but carries this method's own api name.
                throw new AliApiException(apiName, ex.ErrorCode, errorMessage);
            }
        }

        /// <summary>
        /// 商品搜索曝光量
        /// 根据日期范围查询商品搜索曝光量。<br />
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Dictionary<DateTime, int> GetProductExposedInfoEverydayById(long productId, DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            // Exposure counts use the same request shape. The difference is in when the page count
            // is refreshed, shown below.
            string apiName = "api.queryProductExposedInfoEverydayById";
            int currentPage1 = currentPage;
            int pageSize1 = pageSize;
            int totalPage = 1;
            try
            {
                if (currentPage <= 0)
                {
                    throw new ArgumentOutOfRangeException("currentPage");
                }
                if (pageSize > 50 || pageSize <= 0)
                {
                    throw new ArgumentOutOfRangeException("pageSize");
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<DateTime, int> dateviewerList = new Dictionary<DateTime, int>();
                parameters["productId"] = productId.ToString();
                parameters["startDate"] = startDate.ToString("yyyy-MM-dd");
                parameters["endDate"] = endDate.ToString("yyyy-MM-dd");
                parameters["pageSize"] = pageSize1.ToString();
                do
                {
                    parameters["currentPage"] = currentPage1.ToString();
                    string result = ApiHelper.DownloadString(CurrentShop, apiName, parameters, 3);
                    var response = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JValue>(result).ToString());
                    if (response.IsSuccess())
                    {
                        // In this method and the two after it, the page-count block is entered
                        // when itemList is present. The two methods above test for totalItem
                        // instead.
                        if (response["itemList"] != null)
                        {
                            int totalItems = Convert.ToInt32(response["totalItem"].ToString());
                            if (totalItems == 0) break;
                            totalPage = totalItems / pageSize1;
                            totalPage = totalItems % pageSize1 > 0 ? totalPage + 1 : totalPage;
                        }
                        foreach (JToken item in (JArray)response["itemList"])
                        {
                            // Unlike the two methods above, items are not tested for null before
                            // their date and count are read.
                            dateviewerList.Add(DateTime.Parse(item["date"].ToString()), int.Parse(item["count"].ToString()));
                        }
                    }
                    else
                    {
                        throw new AliApiException(apiName, string.Empty, result);
                    }
                    currentPage1++;
                } while (currentPage1 <= totalPage);

                return dateviewerList;
            }
            catch (AliApiException ex)
            {
                string errorMessage = ex.ErrorMessage;
                throw new AliApiException(apiName, ex.ErrorCode, errorMessage);
            }
        }

        /// <summary>
        /// 商品销量
        /// 根据日期范围查询商品销量。<br />
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Dictionary<DateTime, int> GetProductSalesInfoEverydayById(long productId, DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            // Sales counts, with the same flow and page-count rule as the exposure method above.
            string apiName = "api.queryProductSalesInfoEverydayById";
            int currentPage1 = currentPage;
            int pageSize1 = pageSize;
            int totalPage = 1;
            try
            {
                if (currentPage <= 0)
                {
                    throw new ArgumentOutOfRangeException("currentPage");
                }
                if (pageSize > 50 || pageSize <= 0)
                {
                    throw new ArgumentOutOfRangeException("pageSize");
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<DateTime, int> dateviewerList = new Dictionary<DateTime, int>();
                parameters["productId"] = productId.ToString();
                parameters["startDate"] = startDate.ToString("yyyy-MM-dd");
                parameters["endDate"] = endDate.ToString("yyyy-MM-dd");
                parameters["pageSize"] = pageSize1.ToString();

                do
                {
                    parameters["currentPage"] = currentPage1.ToString();
                    string result = ApiHelper.DownloadString(CurrentShop, apiName, parameters, 3);
                    var response = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JValue>(result).ToString());
                    if (response.IsSuccess())
                    {
                        if (response["itemList"] != null)
                        {
                            // Zero items still ends the loop early through the break, and an empty
                            // dictionary is returned.
                            int totalItems = Convert.ToInt32(response["totalItem"].ToString());
                            if (totalItems == 0) break;
                            totalPage = totalItems / pageSize1;
                            totalPage = totalItems % pageSize1 > 0 ? totalPage + 1 : totalPage;
                        }
                        foreach (JToken item in (JArray)response["itemList"])
                        {
                            dateviewerList.Add(DateTime.Parse(item["date"].ToString()), int.Parse(item["count"].ToString()));
                        }
                    }
                    else
                    {
                        throw new AliApiException(apiName, string.Empty, result);
                    }
                    // Starting at page 2 with 4 pages in total, the requests cover pages 2, 3 and
                    // 4.
                    currentPage1++;
                } while (currentPage1 <= totalPage);

                return dateviewerList;
            }
            catch (AliApiException ex)
            {
                string errorMessage = ex.ErrorMessage;
                throw new AliApiException(apiName, ex.ErrorCode, errorMessage);
            }
        }

        /// <summary>
        /// 商品收藏量
        /// 根据日期范围查询商品收藏量。<br />
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public Dictionary<DateTime, int> GetProductFavoritedInfoEverydayById(long productId, DateTime startDate, DateTime endDate, int currentPage, int pageSize)
        {
            // Favorite counts, again with the same flow as the exposure and sales methods.
            string apiName = "api.queryProductFavoritedInfoEverydayById";
            int currentPage1 = currentPage;
            int pageSize1 = pageSize;
            int totalPage = 1;
            try
            {
                if (currentPage <= 0)
                {
                    throw new ArgumentOutOfRangeException("currentPage");
                }
                if (pageSize > 50 || pageSize <= 0)
                {
                    throw new ArgumentOutOfRangeException("pageSize");
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<DateTime, int> dateviewerList = new Dictionary<DateTime, int>();
                parameters["productId"] = productId.ToString();
                parameters["startDate"] = startDate.ToString("yyyy-MM-dd");
                parameters["endDate"] = endDate.ToString("yyyy-MM-dd");
                parameters["pageSize"] = pageSize1.ToString();

                do
                {
                    parameters["currentPage"] = currentPage1.ToString();
                    string result = ApiHelper.DownloadString(CurrentShop, apiName, parameters, 3);
                    var response = JsonConvert.DeserializeObject<JObject>(JsonConvert.DeserializeObject<JValue>(result).ToString());
                    if (response.IsSuccess())
                    {
                        if (response["itemList"] != null)
                        {
                            int totalItems = Convert.ToInt32(response["totalItem"].ToString());
                            // Because the break comes before itemList is read, a reply with zero
                            // items never reaches the foreach.
                            if (totalItems == 0) break;
                            totalPage = totalItems / pageSize1;
                            totalPage = totalItems % pageSize1 > 0 ? totalPage + 1 : totalPage;
                        }
                        foreach (JToken item in (JArray)response["itemList"])
                        {
                            dateviewerList.Add(DateTime.Parse(item["date"].ToString()), int.Parse(item["count"].ToString()));
                        }
                    }
                    else
                    {
                        throw new AliApiException(apiName, string.Empty, result);
                    }
                    // currentPage1 only advances after a page has been merged, so the loop stops
                    // on the first failing page by throwing.
                    currentPage1++;
                } while (currentPage1 <= totalPage);

                return dateviewerList;
            }
            catch (AliApiException ex)
            {
                string errorMessage = ex.ErrorMessage;
                throw new AliApiException(apiName, ex.ErrorCode, errorMessage);
            }
        }

        /// <summary>
        /// Only the constructor sets this, so all requests of one instance go to one shop.
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }
    }
}
