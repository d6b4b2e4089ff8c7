/*
 * An enum with no named members; without a cast its only value is 0.
 */
namespace JSON.GTA.API.Contract
{
    public enum ChinaPostNumberType
    {
    }
}
