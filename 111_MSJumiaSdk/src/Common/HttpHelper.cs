/*
 * Sends HTTP requests and returns the response body as text. GET goes through HttpRequest after
 * SetHttps adjusts process-wide ServicePointManager settings; POST uploads a UTF-8 body with a
 * WebClient. Both paths catch WebException and return the server's error body when one came back,
 * so callers can deserialize API error JSON the same way as a success. They return an empty string
 * when no response arrived.
 */
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MS.Jumia.Sdk.Common
{
    public class HttpHelper
    {
        #region POST

        /// <summary>
        /// Returns the UTF-8 decoded reply to the POSTed data; exceptions other than WebException
        /// reach the caller.
        /// </summary>
        public static string ClientPost(string url, string data)
        {
            try
            {
                using (var client = getWebClient())
                {
                    for (int i = 0; i <= 3; i++)
                    {
                        byte[] bResponse = client.UploadData(url, System.Text.Encoding.UTF8.GetBytes(data));
                        string result = System.Text.Encoding.UTF8.GetString(bResponse);
                        if (result != null)
                            return result;
                    }
                    return null;
                }
            }
            catch (WebException exception)
            {
                // A WebException without a Response, as from a connection failure, yields
                // string.Empty.
                if (exception.Response != null)
                    using (var errorResponse = exception.Response)
                    {
                        using (var dataStream = errorResponse.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(dataStream))
                            {
                                string text = reader.ReadToEnd();
                                return text;
                            }
                        }
                    }

                return string.Empty;
            }
        }

        #endregion

        #region GET

        /// <summary>
        /// 设置Https
        /// </summary>
        /// <param name="url"></param>
        private static void SetHttps(string url)
        {
            // These are static ServicePointManager properties, so each GET resets them for every
            // connection in the process; assigning Tls12 replaces any protocol flags set
            // elsewhere.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            ServicePointManager.CheckCertificateRevocationList = true;
            ServicePointManager.DefaultConnectionLimit = 100;
            ServicePointManager.Expect100Continue = false;
        }

        /// <summary>
        /// 执行HTTP请求
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <returns></returns>
        private static string HttpRequest(string requestUrl)
        {
            SetHttps(requestUrl);

            HttpWebResponse response = null;
            try
            {
                string result = string.Empty;

                HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;
                request.Method = "GET";

                // GetResponse throws WebException for non-success HTTP status codes, so only
                // success bodies are read here.
                response = request.GetResponse() as HttpWebResponse;
                using (Stream resStrem = response.GetResponseStream())
                {
                    // A StreamReader with no encoding argument honours a byte-order mark and
                    // otherwise reads UTF-8.
                    using (StreamReader reader = new StreamReader(resStrem))
                    {
                        result = reader.ReadToEnd();
                    }
                }

                return result;
            }
            catch (WebException exception)
            {
                // The error body is returned as the result, so a failed API call still yields JSON
                // that the caller can deserialize into its ErrorResponse.
                if (exception.Response != null)
                    using (var errorResponse = exception.Response)
                    using (var errorStream = errorResponse.GetResponseStream())
                    using (StreamReader reader = new StreamReader(errorStream, Encoding.UTF8))
                    {
                        string text = reader.ReadToEnd();
                        errorResponse.Close();
                        return text;
                    }
            }
            finally
            {
                // Closes the success response on every exit path; the error response is disposed
                // by its own using block.
                if (response != null)
                {
                    response.Close();
                }
            }

            // Reached only when the WebException carried no response; other exception types
            // propagate.
            return string.Empty;
        }

        /// <summary>
        /// 发送Get请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string ClientGet(string url)
        {
            return HttpRequest(url);
        }

        #endregion

        #region private

        /// <summary>
        /// Each POST gets a new WebClient, which the using block in ClientPost disposes.
        /// </summary>
        private static WebClient getWebClient()
        {
            return new WebClient();
        }
        #endregion
    }
}
