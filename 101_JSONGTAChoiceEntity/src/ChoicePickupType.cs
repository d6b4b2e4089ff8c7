namespace JSON.GTA.Choice.Entity
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Stored as a byte; None is the zero default and shows as 上门揽收.
    /// </summary>
    public enum ChoicePickupType : byte
    {
        /// <summary>
        /// 上门揽收
        /// </summary>
        [Display(Name = "上门揽收")]
        None = 0,

        /// <summary>
        /// 快递
        /// </summary>
        [Display(Name = "快递")]
        Express = 1,

        /// <summary>
        /// 卡车派送或其他
        /// </summary>
        [Display(Name = "卡车派送或其他")]
        TruckDelivery = 2,
        SelfDelivery = 3,
        // The names the Choice part uses.
        Appointment = 4,
        Logistics,
        AcceptAndDirectMail
    }

}
