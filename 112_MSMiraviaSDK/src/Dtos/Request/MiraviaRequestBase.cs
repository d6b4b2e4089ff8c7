/*
 * Has no members, so it adds no fields to any type deriving from it.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaRequestBase
    {
    }
}
