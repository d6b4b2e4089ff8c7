/*
 * Thrown when no provider accepts a URL or platform type.
 */
using System;

namespace CollectSdk.Exceptions
{
    public class NotSupportException : Exception
    {
        public NotSupportException(string msg) : base(msg)
        {
        }
    }
}
