/*
 * Location levels with fixed codes; default(ELocationType) is Site, value 0.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum ELocationType
    {
        Site = 0,
        Yard = 1,
        Warehouse = 2,
        Zone = 3,
        Aisle = 4,
        Bay = 5,
        Location = 6,
    }
}
