namespace JSON.GTA.Entity
{
    public class Attributes
    {
    }
}
