/*
 * A serializable exception type with no members of its own; its four constructors forward the
 * message, inner exception or serialization data unchanged to Exception.
 */
using System;

namespace JSON.GTA.PMS
{
    [Serializable]
    class InCorrectConvertProviderException : Exception
    {
        public InCorrectConvertProviderException()
        {
        }

        public InCorrectConvertProviderException(string message) : base(message)
        {
        }

        public InCorrectConvertProviderException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InCorrectConvertProviderException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
