namespace JSON.GTA.Logistics.SFHLExpressIBS.ServiceReference
{
    // The message types of the service contract OrderWebService. Nothing calls that contract (Helper.Create
    // posts the SOAP envelope itself), so they carry no members.
    public class sfexpressService
    {
    }

    public class sfexpressServiceResponse
    {
    }

    public class expressService
    {
    }

    public class expressServiceResponse
    {
    }
}
