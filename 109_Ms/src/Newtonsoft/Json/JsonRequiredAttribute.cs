/*
 * Marker attribute with no data, allowed once per property or field.
 */
using System;

namespace Newtonsoft.Json
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    internal sealed class JsonRequiredAttribute : Attribute
    {
    }
}
