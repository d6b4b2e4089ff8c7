using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Choice.Entity.Enum
{
    public enum ChoiceFeature : byte
    {
        /// <summary>
        /// None is 99, not 0, so default(ChoiceFeature) is GeneralCargo, not None.
        /// </summary>
        None = 99,
        [Display(Name = "普货")] GeneralCargo = 0,
        [Display(Name = "带电带磁")] ChargedWithMagnetism = 1,
        [Display(Name = "纯电")] PureElectricity = 2,
        [Display(Name = "特货")] SpecialGoods = 3
    }
}
