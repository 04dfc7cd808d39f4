/*
 * Enumerates physical item kinds with fixed codes; an unset value defaults to 0, Container.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EItemType
    {
        Container = 0,
        SingleItem = 1,
        InnerItem = 2,
        Bag = 3,
        Carton = 4,
        Stillage = 5,
        Drum = 6,
        Roll = 7,
        Crate = 8,
        Cage = 9,
        Virtual = 10,
        Service = 11,
        Pallet = 12,
    }
}
