/*
 * Shipment kinds with fixed codes; the default value is Delivery.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EShipmentType
    {
        Delivery = 0,
        Collection = 1,
        ThirdParty = 2,
    }
}
