/*
 * Defines a validation attribute that compares the decorated member with another property of the
 * same object, using both values parsed as long integers. It also defines a validation result that
 * can gather several results under one combined message. CompareToAttribute finds the other
 * property by name on validationContext.ObjectType and reads it from ObjectInstance, so it needs
 * the context-based validation path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Security.Policy;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// 验证两个属性大小关系
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = true)]
    public class CompareToAttribute : ValidationAttribute
    {

        /// <summary>
        /// 要比较的属性名
        /// </summary>
        private string OtherProperty { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="comMode">比较模式</param>
        /// <param name="otherProperty">要比较的2个属性名</param>
        public CompareToAttribute(CompareMode comMode, string otherProperty)
        {
            this.CompareMode = comMode;
            OtherProperty = otherProperty;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // If no property has that name, an error naming it is returned, whatever the value.
            PropertyInfo otherPropertyInfo = validationContext.ObjectType.GetProperty(OtherProperty);

            if (otherPropertyInfo == null)
            {
                return new ValidationResult(string.Format("Property {0} not found.", OtherProperty));
            }

            var otherPropertyValue = otherPropertyInfo.GetValue(validationContext.ObjectInstance, null);
            long id1, id2;
            // id1 holds the other property and id2 the decorated value. If either is null or
            // cannot be parsed as a long, the comparison is skipped and validation succeeds.
            if (otherPropertyValue != null && value != null && long.TryParse(otherPropertyValue.ToString(), out id1) && long.TryParse(value.ToString(), out id2))
            {
                bool isMatch = false;
                switch (this.CompareMode)
                {
                    case CompareMode.Equal:
                        isMatch = id1 == id2;
                        break;
                    // Large requires the decorated value to exceed the other one: other 5 and
                    // value 7 give 5 < 7, which matches. Min requires it to be smaller.
                    case CompareMode.Large:
                        isMatch = id1 < id2;
                        break;
                    case CompareMode.Min:
                        isMatch = id1 > id2;
                        break;
                    case CompareMode.LargeEqual:
                        isMatch = id1 <= id2;
                        break;
                    case CompareMode.MinEqual:
                        isMatch = id1 >= id2;
                        break;
                    // Modes not listed here always pass.
                    default:
                        isMatch = true;
                        break;
                }
                if (!isMatch)
                {
                    return new ValidationResult(ErrorMessageString);
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        ///比较方式  
        /// </summary>
        public CompareMode CompareMode { get; private set; }
    }

    /// <summary>
    /// 复合的验证结果
    /// </summary>
    public class CompositeValidationResult : ValidationResult
    {
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        public IEnumerable<ValidationResult> Results
        {
            get { return _results; }
        }


        public CompositeValidationResult(string errorMessage) : base(errorMessage) { }
        public CompositeValidationResult(string errorMessage, IEnumerable<string> memberNames) : base(errorMessage, memberNames) { }
        protected CompositeValidationResult(ValidationResult validationResult) : base(validationResult) { }

        public void AddResult(ValidationResult validationResult)
        {
            // A child's message is appended, after a newline, only if it is not already a
            // substring of the combined message. The child result itself is stored either way.
            if (this.ErrorMessage.IndexOf(validationResult.ErrorMessage) == -1)
            {
                if (!string.IsNullOrEmpty(this.ErrorMessage))
                    this.ErrorMessage += Environment.NewLine;
                this.ErrorMessage += validationResult.ErrorMessage;
            }
            _results.Add(validationResult);
        }
    }

}
