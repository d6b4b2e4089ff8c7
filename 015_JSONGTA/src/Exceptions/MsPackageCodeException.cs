/*
 * An exception with a fixed message saying the package number does not belong to the current
 * account.
 */
using System;

namespace JSON.GTA.Exceptions
{
    public class MsPackageCodeException : Exception
    {
        public MsPackageCodeException() : base("该包裹号不属于当前帐号")
        {
        }
    }
}
