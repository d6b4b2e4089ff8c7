/*
 * Defines the stored Alibaba member with its tokens and refresh token timeout, the string-only
 * response shape the mapping fills, and the AuthType the mapping chooses between.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace GTA.Collect.Model.CollectBox
{
    /// <summary>
    /// Json.NET writes AuthType values as their names, such as "AuthorizationExpired", rather than
    /// as 0 or 1.
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum AuthType { 
        Authorized,
        AuthorizationExpired

    }

    public class AlibabaMember
    {
        public long AliId { get; set; }

        public int UserId { get; set; }

        public string Name { get; set; }

        public string AccessToken { get; set; }

        public string RefreshTtoken { get; set; }
        public string ResourceOwner { get; set; }

        public int ExpiresIn { get; set; }

        public DateTime RefreshTokenTimeout { get; set; }
        public string MemberId { get; set; }
    }

    public class AlibabaMemberRes
    {
        public long AliId { get; set; }

        public string Name { get; set; }

        public string RefreshTtoken { get; set; }


        /// <summary>
        /// Receives the refresh token timeout formatted as text by the mapping.
        /// </summary>
        public string ExpiresIn { get; set; }

        public string MemberId { get; set; }

        public string AuthType { get; set; }

    }
}
