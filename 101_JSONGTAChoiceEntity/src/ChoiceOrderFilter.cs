/*
 * Holds one optional start date-time; null means it was left unset.
 */
using System;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceOrderFilter
    {

        public DateTime? StartDatetime { get; set; }
    }
}
