namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The platform's status of a picture uploaded to the photo bank.
    /// </summary>
    public enum UploadImageStatus
    {
        SUCCESS,
        DUPLICATE
    }
}
