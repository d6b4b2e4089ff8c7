/*
 * Has no members, so it carries no parameters of its own.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaGetPhotoBankInfoRequest
    {
    }
}
