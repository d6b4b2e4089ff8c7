namespace JSON.GTA.Validate
{
    /// <summary>
    /// What an IValidateHandler answers for one property value; no implementer reads it yet.
    /// </summary>
    public class ValidateResult
    {
    }
}
