using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// Validates each item of the collection held by the property: an item that answers IDataErrorInfo
    /// (DeclareProduct, AriseProductSkuInfo keep their rules there) by its Error, any other by its own
    /// attributes; the first failing item decides the message. Subclasses check the collection as a whole.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ValidateCollectionAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var list = value as IEnumerable;
            if (list == null)
                return ValidationResult.Success;

            foreach (var item in list)
            {
                if (item == null)
                    continue;
                var info = item as IDataErrorInfo;
                if (info != null)
                {
                    if (!string.IsNullOrWhiteSpace(info.Error))
                        return new ValidationResult(info.Error);
                    continue;
                }
                var results = new List<ValidationResult>();
                if (!Validator.TryValidateObject(item, new ValidationContext(item, null, null), results, true))
                {
                    var composite = new CompositeValidationResult(string.Join(Environment.NewLine, results.ConvertAll(r => r.ErrorMessage)));
                    results.ForEach(composite.AddResult);
                    return composite;
                }
            }
            return ValidationResult.Success;
        }
    }
}
