/*
 * A serializable exception that can be built from a plain message or from a ShopType, which
 * produces a Chinese message saying no product conversion provider was found for that platform.
 */
using JSON.GTA.API.Contract;
using System;
using System.Runtime.Serialization;

namespace JSON.GTA.PMS
{
    [Serializable]
    class NotSupportConvertProviderException : Exception
    {
        /// <summary>
        /// Set only by the ShopType constructor; nothing in this class reads it, and the
        /// serialization constructor does not restore it.
        /// </summary>
        ShopType ownPlatform;
        public NotSupportConvertProviderException(string message) : base(message)
        {

        }

        /// <summary>
        /// Chains to the message constructor, formatting the enum name into the message, and then
        /// stores the platform.
        /// </summary>
        public NotSupportConvertProviderException(ShopType ownPlatform) : 
            this(string.Format("没有找到{0}的产品转换提供器", ownPlatform.ToString()))
        {
            this.ownPlatform = ownPlatform;
        }

        public NotSupportConvertProviderException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NotSupportConvertProviderException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
