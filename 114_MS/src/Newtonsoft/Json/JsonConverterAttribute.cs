/*
 * Attribute naming a converter type, with optional constructor arguments, for a class, struct,
 * enum, property, field, interface or parameter, at most once per target. The type is required and
 * fixed at construction. ConverterParameters stays null when the single-argument constructor is
 * used.
 */
using System;

namespace Newtonsoft.Json
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Parameter, AllowMultiple = false)]
  internal sealed class JsonConverterAttribute : Attribute
  {
    private readonly Type _converterType;

    // Summary:
    //     Gets the type of the converter.
    public Type ConverterType
    {
      get
      {
        return this._converterType;
      }
    }

    public object[] ConverterParameters { get; private set; }

    public JsonConverterAttribute(Type converterType)
    {
      if (converterType == (Type) null)
      {
        throw new ArgumentNullException("converterType");
      }
      this._converterType = converterType;
    }

    /// <summary>
    /// Chains to the first constructor, so the null check runs before the parameters are stored.
    /// </summary>
    public JsonConverterAttribute(Type converterType, params object[] converterParameters)
      : this(converterType)
    {
      this.ConverterParameters = converterParameters;
    }
  }
}
