/*
 * Marker attribute with no data, allowed once on a constructor.
 */
using System;

namespace Newtonsoft.Json
{
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
    internal sealed class JsonConstructorAttribute : Attribute
    {
        public JsonConstructorAttribute()
        {
        }
    }
}
