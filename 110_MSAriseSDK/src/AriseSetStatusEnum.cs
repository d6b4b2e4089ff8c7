/*
 * The two states a product can be switched to, passed to SetOnline together with a status request.
 */
namespace MS.Arise.SDK
{
    public enum AriseSetStatusEnum
    {
        Online,
        Offline
    }

}
