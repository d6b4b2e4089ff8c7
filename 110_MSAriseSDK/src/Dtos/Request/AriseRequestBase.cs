/*
 * Empty class with only a parameterless constructor and no fields.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseRequestBase
    {
        public AriseRequestBase()
        {
        }
    }
}
