/*
 * Empty class with only a parameterless constructor; it holds no data.
 */
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 揽件范围说明
    /// </summary>
    public class PickRange
    {
        public PickRange()
        {
        }
    }
}
