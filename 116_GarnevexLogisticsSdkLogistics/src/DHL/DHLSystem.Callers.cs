using System.Runtime.CompilerServices;

// The DHL carrier plug-in books its waybills with DHLSystem's shipment booking.
[assembly: InternalsVisibleTo("JSON.GTA.Logistics.DHL")]
