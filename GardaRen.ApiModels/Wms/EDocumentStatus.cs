/*
 * Defines the status codes a warehouse document can carry. Each code is pinned to an explicit
 * integer, so the number, not the declaration position, identifies it.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EDocumentStatus
    {
        /// <summary>
        /// Zero is the enum default, so an unassigned status reads as NoStatus.
        /// </summary>
        NoStatus = 0,
        Provisional = 1,
        Pending = 2,
        Putaway = 3,
        Picking = 4,
        Ready = 5,
        Loading = 6,
        Despatched = 7,
        Delivered = 8,
        ExtensionProcess = 9,
        Deleted = 10,
        Unloading = 11,
        InStock = 12,
        Allocated = 13,
        NotFound = 14,
        OnHold = 15,
        Completed = 16,
        BackOrder = 17,
        NotSent = 18,
        AssemblyProcess = 19,
        OnScanner = 20,
        RequiresAttributes = 21,
        BondedInStock = 22,
        BondedOnHold = 23,
        Cancelled = 24,
        PartiallyDespatched = 25,
        Cached = 26,
        BulkProcessed = 27,
    }
}
