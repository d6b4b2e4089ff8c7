namespace JSON.GTA.Entity
{
    public class CategoryMapClass
    {
    }
}
