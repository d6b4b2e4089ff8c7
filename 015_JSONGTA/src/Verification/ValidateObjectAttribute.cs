using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// Validates the object held by the property with its own attributes; the messages of the
    /// inner object are gathered into one CompositeValidationResult.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidateObjectAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
                return ValidationResult.Success;

            var results = new List<ValidationResult>();
            if (Validator.TryValidateObject(value, new ValidationContext(value, null, null), results, true))
                return ValidationResult.Success;

            var composite = new CompositeValidationResult(string.Join(Environment.NewLine, results.ConvertAll(r => r.ErrorMessage)));
            results.ForEach(composite.AddResult);
            return composite;
        }
    }
}
