namespace JSON.GTA.Entity
{
    public class RequireLoginEventArgs
    {
    }
}
