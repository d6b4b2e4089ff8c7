/*
 * Two choices: Override, valued 0 and so the default, or Skip, valued 1.
 */
namespace JSON.GTA.Entity
{
    public enum OverrideOperation
    {
        Override,
        Skip,
    }
}
