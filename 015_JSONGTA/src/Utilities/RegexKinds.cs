namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Names of text checks. Is* checks the whole input, Has* checks whether any part matches.
    /// </summary>
    public enum RegexKinds
    {
        /// <summary>
        /// Whole input must be an email address.
        /// </summary>
        IsEmail,
        /// <summary>
        /// Input must contain an email address somewhere.
        /// </summary>
        HasEmail,
        /// <summary>
        /// Whole input must be a URL.
        /// </summary>
        IsURL,
        /// <summary>
        /// Input must contain a URL somewhere.
        /// </summary>
        HasURL,
        /// <summary>
        /// Input must contain HTML markup.
        /// </summary>
        HasHTML,
        /// <summary>
        /// Whole input must be Arabic digits (identifier codes).
        /// </summary>
        CheckAscii,
        /// <summary>
        /// Input must contain attribute markup.
        /// </summary>
        HasAttrMarkup,
        /// <summary>
        /// Check for English text.
        /// </summary>
        IsEnglish,
        /// <summary>
        /// Check for a keyword.
        /// </summary>
        IsKeyword,
        /// <summary>
        /// Kept under its existing name.
        /// </summary>
        HasDou,
        /// <summary>
        /// Check for Chinese text.
        /// </summary>
        IsChinese,
        /// <summary>
        /// Check for text that is not Chinese.
        /// </summary>
        IsNotChinese,
        /// <summary>
        /// Check for English letters.
        /// </summary>
        IsEnLetter,
        /// <summary>
        /// Check for a number.
        /// </summary>
        IsNumber,
        /// <summary>
        /// Check for an integer.
        /// </summary>
        IsInt,
        /// <summary>
        /// Check for a floating-point number.
        /// </summary>
        IsFloat,
        /// <summary>
        /// Check for content text.
        /// </summary>
        IsContent,
        /// <summary>
        /// Check for an attribute value.
        /// </summary>
        IsAttrVal,
        /// <summary>
        /// Check for a module.
        /// </summary>
        IsModule,
        /// <summary>
        /// Whole input must be a website address.
        /// </summary>
        WebSite,
        IsNum = IsNumber,
        IsFloatNum = IsFloat,
        Number = IsFloat
    }
}
