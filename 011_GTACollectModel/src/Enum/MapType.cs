/*
 * Classifies mapping records; None is 0, the value of an unset field.
 */
namespace GTA.Collect.Model.Enum
{
    public enum MapType
    {
        None,
        User,
        Count
    }
}
