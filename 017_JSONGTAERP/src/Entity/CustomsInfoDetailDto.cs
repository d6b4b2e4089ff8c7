/*
 * Concrete empty subclass that makes the abstract customs info base instantiable.
 */
namespace JSON.GTA.ERP.Entity
{
    public class CustomsInfoDetailDto : ICustomsInfoNewDto
    {
    }
}
