/*
 * Conditional validation: when the named sibling property currently equals Value, a new instance
 * of AttributeType is run on this property's value; otherwise the property passes without that
 * check.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// Applies another validation attribute (built with no arguments) only while the named
    /// property of the same object equals the given value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ValidateIfAttribute : ValidationAttribute
    {
        public ValidateIfAttribute(string propertyName, object value, Type attributeType)
        {
            PropertyName = propertyName;
            Value = value;
            AttributeType = attributeType;
        }

        public string PropertyName { get; private set; }

        public object Value { get; private set; }

        public Type AttributeType { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The property is looked up on the runtime type of the object being validated, so a
            // misspelled PropertyName throws here instead of passing.
            var property = validationContext.ObjectType.GetProperty(PropertyName);
            if (property == null)
                throw new InvalidOperationException("未找到属性 " + PropertyName);
            // object.Equals compares boxed values by value, so an enum property matches a Value of
            // the same enum member, and a null Value matches a null property.
            if (!Equals(property.GetValue(validationContext.ObjectInstance, null), Value))
                return ValidationResult.Success;

            // AttributeType must derive from ValidationAttribute and have a parameterless
            // constructor, or CreateInstance or the cast throws.
            var inner = (ValidationAttribute)Activator.CreateInstance(AttributeType);
            if (inner.IsValid(value))
                return ValidationResult.Success;
            // The text comes from this attribute's own FormatErrorMessage, not the inner
            // attribute's, so the message shown is the one set on ValidateIf.
            return new ValidationResult(FormatErrorMessage(validationContext.DisplayName), new[] { validationContext.MemberName });
        }
    }
}
