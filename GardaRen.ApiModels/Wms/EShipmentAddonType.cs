/*
 * Optional shipment add-on kinds, each with a fixed integer code.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EShipmentAddonType
    {
        TailLift = 0,
        Handball = 1,
        BookingIn = 2,
        Insurance = 3,
    }
}
