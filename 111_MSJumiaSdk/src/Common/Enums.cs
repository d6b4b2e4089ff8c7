namespace MS.Jumia.Sdk
{
    /// <summary>
    /// Response format requested with each call.
    /// </summary>
    public enum Format
    {
        XML,
        JSON
    }

    /// <summary>
    /// How an order item is handed to the carrier.
    /// </summary>
    public enum DeliveryType
    {
        dropship,
        pickup
    }

    /// <summary>
    /// Delivery options a carrier accepts.
    /// </summary>
    public enum DeliveryOption
    {
        dropship,
        pickup,
        send_to_warehouse
    }
}
