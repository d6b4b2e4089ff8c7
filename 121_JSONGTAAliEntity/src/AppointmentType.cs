namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// How a handover is picked up.
    /// </summary>
    public enum AppointmentType
    {
        None = 0,
        DOOR_PICKUP,
        SELF_SEND
    }
}
