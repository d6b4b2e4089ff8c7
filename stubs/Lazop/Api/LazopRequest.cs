// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: one API call, its name and parameters.
using System.Collections.Generic;
using Lazop.Api.Util;

namespace Lazop.Api
{
    public class LazopRequest
    {
        public string ApiName { get; private set; }

        public IDictionary<string, string> ApiParams { get; } = new Dictionary<string, string>();

        public IDictionary<string, FileItem> FileParams { get; } = new Dictionary<string, FileItem>();

        public void SetApiName(string apiName)
        {
            ApiName = apiName;
        }

        public void AddApiParameter(string key, string value)
        {
            ApiParams[key] = value;
        }

        public void AddFileParameter(string key, FileItem file)
        {
            FileParams[key] = file;
        }
    }
}
