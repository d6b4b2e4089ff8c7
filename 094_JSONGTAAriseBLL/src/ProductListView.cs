/*
 * Product list layouts a search node can request through its View.
 */
namespace JSON.GTA.Arise.BLL
{
    public enum ProductListView
    {
        Default = 0,
        Offline = 1,
        Changed = 2,
        PublicFail = 3,
    }
}
