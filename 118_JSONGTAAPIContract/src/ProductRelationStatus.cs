namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The result of the last update of a marketing module in one product's description.
    /// </summary>
    public enum ProductRelationStatus
    {
        Success,
        ModuleNotFound,
        NoProduct,
        PostOffPerirod,
        PostEdited,
        TiggerErr,
        ImageNamebigger,
        ImageWithdamaged,
        ImageWithEmpty,
        RelationErr
    }
}
