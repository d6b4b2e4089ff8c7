namespace JSON.GTA.Logistics.HY_express
{
}
