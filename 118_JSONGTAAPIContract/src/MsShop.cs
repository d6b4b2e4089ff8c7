/*
 * An empty class: it declares no members and holds no data.
 */
namespace JSON.GTA.API.Contract
{
    public class MsShop
    {
    }
}
