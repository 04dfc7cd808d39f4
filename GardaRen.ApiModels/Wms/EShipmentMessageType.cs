/*
 * Shipment message categories with fixed codes; the default is StatusUpdate.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EShipmentMessageType
    {
        StatusUpdate = 0,
        Warning = 1,
        Error = 2,
        Other = 3,
    }
}
