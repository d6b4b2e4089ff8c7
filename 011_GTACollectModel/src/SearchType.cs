/*
 * Chooses the search target: Baby (0, the default) or Supplier (1).
 */
using System.ComponentModel.DataAnnotations;

namespace GTA.Collect.Model
{
    public enum SearchType
    {
        [Display(Name = "宝贝")]
        Baby = 0,
        [Display(Name = "供货商")]
        Supplier = 1,
    }
}
