/*
 * Marker attribute for constructors only, applied once each, carrying no settings.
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
