/*
 * Holds one authorized service pack: id, name and validity end time.
 */
namespace JSON.GTA.BasicLibrary.MelroDex.Entity
{
    using System;

    public class HwAuthState
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime Validate { get; set; }
    }
}
