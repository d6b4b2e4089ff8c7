// Part of the Qimen cloud gateway stand-in: the gateway's snake_case naming of fields.
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace QimenCloud.Api
{
    internal static class SnakeCase
    {
        private static readonly SnakeCaseNamingStrategy Strategy = new SnakeCaseNamingStrategy();

        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = Strategy },
            NullValueHandling = NullValueHandling.Ignore
        };

        public static string Of(string name)
        {
            return Strategy.GetPropertyName(name, false);
        }
    }
}
