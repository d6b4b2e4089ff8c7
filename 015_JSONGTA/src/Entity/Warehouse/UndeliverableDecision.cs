/*
 * Choice for undeliverable parcels: send back (0) or destroy (1), where Destroy aliases
 * Destruction.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.Warehouse
{
    
    public enum UndeliverableDecision : byte
    {
        [Display(Name = "退回")]
        Sendback = 0,
        [Display(Name = "销毁")]
        Destruction = 1,
        Destroy = Destruction
    }
}
