// Stand-in for the IOP gateway SDK: one API call's name, method, parameters, files and headers.
using Iop.Api.Util;
using System.Collections.Generic;

namespace Iop.Api
{
    public class IopRequest
    {
        public IopRequest(string apiName)
        {
            ApiName = apiName;
        }

        public string ApiName { get; }
        public string HttpMethod { get; private set; } = "POST";
        public string Simplify { get; private set; }
        public IDictionary<string, string> ApiParameters { get; } = new Dictionary<string, string>();
        public IDictionary<string, FileItem> FileParameters { get; } = new Dictionary<string, FileItem>();
        public IDictionary<string, string> HeaderParameters { get; } = new Dictionary<string, string>();

        public void SetHttpMethod(string httpMethod) { HttpMethod = httpMethod; }
        public void SetSimplify(string simplify) { Simplify = simplify; }
        public void AddApiParameter(string key, string value) { ApiParameters[key] = value; }
        public void AddFileParameter(string key, FileItem file) { FileParameters[key] = file; }
        public void AddHeaderParameter(string key, string value) { HeaderParameters[key] = value; }
    }
}
