using System.Collections.ObjectModel;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.BLL
{
    /// <summary>
    /// The AliExpress sales units a product's UnitID names. No file holds the platform's unit table: the
    /// list is the one unit the code names, 100000015 (件, piece), the default of imported products.
    /// </summary>
    public class UnitBLL
    {
        public static UnitBLL Instance { get; } = new UnitBLL();

        private UnitBLL()
        {
        }

        public ReadOnlyCollection<AliUnit> Units { get; } = new ReadOnlyCollection<AliUnit>(new[]
        {
            new AliUnit { Id = 100000015, CnName = "件" }
        });
    }
}
