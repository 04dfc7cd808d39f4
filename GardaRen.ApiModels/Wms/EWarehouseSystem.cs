/*
 * Supported warehouse systems; the sole member, code 0, is also the default.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EWarehouseSystem
    {
        QuartermasterWms = 0,
    }
}
