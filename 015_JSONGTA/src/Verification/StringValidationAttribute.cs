/*
 * Validates a string property by passing the attribute's stored label, length bounds and rule
 * kinds to the Verify extension, then turns a refusal into a ValidationResult carrying Verify's
 * message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using JSON.GTA.Utilities;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// Checks a string property through RegexHelper.Verify: the label starts each message, then
    /// the length range and the character rules are tested in order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StringValidationAttribute : ValidationAttribute
    {
        public StringValidationAttribute(string displayName, int minLength, int maxLength, params RegexKinds[] regexKinds)
        {
            DisplayName = displayName;
            MinLength = minLength;
            MaxLength = maxLength;
            RegexKinds = regexKinds;
        }

        public string DisplayName { get; private set; }

        public int MinLength { get; private set; }

        public int MaxLength { get; private set; }

        public RegexKinds[] RegexKinds { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            string message;
            // The as cast turns any non-string value into null, so Verify alone decides how a null
            // or wrongly typed value is judged.
            if ((value as string).Verify(out message, DisplayName, MinLength, MaxLength, RegexKinds))
                return ValidationResult.Success;
            // With no context the result names no member; otherwise the message is tied to the
            // validated property's name.
            return new ValidationResult(message, validationContext == null ? null : new[] { validationContext.MemberName });
        }
    }
}
