/*
 * Stores the converter type and optional arguments for a target it is placed on. A null type is
 * rejected at construction. The parameters stay null unless the second constructor supplies them.
 * Only the first constructor validates, and the second calls it before storing its arguments.
 */
using System;

namespace Newtonsoft.Json
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Interface, AllowMultiple = false)]
    internal sealed class JsonConverterAttribute : Attribute
    {
        private readonly Type _converterType;

        public Type ConverterType
        {
            get { return _converterType; }
        }

        public object[] ConverterParameters { get; private set; }

        public JsonConverterAttribute(Type converterType)
        {
            // Throwing here also covers the params overload, because that overload chains to this
            // constructor.
            if (converterType == null)
                throw new ArgumentNullException(nameof(converterType));

            _converterType = converterType;
        }

        public JsonConverterAttribute(Type converterType, params object[] converterParameters)
            : this(converterType)
        {
            // May hold null or an empty array, depending on how the caller passes params.
            ConverterParameters = converterParameters;
        }
    }
}
