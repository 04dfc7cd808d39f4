/*
 * Shipment lifecycle states with fixed codes; an unset value reads as Pending, code 0.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EShipmentStatus
    {
        Pending = 0,
        Unprocessed = 1,
        Processing = 2,
        Confirmed = 3,
        Rejected = 4,
        Deleted = 5,
        Cancelled = 6,
        Draft = 7,
        Error = 8,
    }
}
