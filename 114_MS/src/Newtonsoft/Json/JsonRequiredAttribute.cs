/*
 * Marker attribute for fields and properties, applied at most once, with no data.
 */
using System;

namespace Newtonsoft.Json
{
  [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
  internal sealed class JsonRequiredAttribute: Attribute
  {
    public JsonRequiredAttribute()
    {
    }
  }
}
