/*
 * A serializable exception type that adds nothing to Exception; each constructor passes its
 * message, inner exception or serialization data straight to the base class.
 */
using System;

namespace JSON.GTA.PMS
{
    [Serializable]
    class ConvertFailException : Exception
    {
        public ConvertFailException()
        {
        }

        public ConvertFailException(string message) : base(message)
        {
        }

        public ConvertFailException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by the runtime to rebuild the exception from serialized data.
        /// </summary>
        protected ConvertFailException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
