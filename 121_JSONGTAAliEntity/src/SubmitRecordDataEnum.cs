namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// The parts of a submit record's data.
    /// </summary>
    public enum SubmitRecordDataEnum
    {
        Request = 0,
        Response
    }
}
