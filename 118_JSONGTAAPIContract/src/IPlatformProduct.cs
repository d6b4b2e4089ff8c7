namespace JSON.GTA.API.Contract
{
    public interface IPlatformProduct
    {
    }
}
