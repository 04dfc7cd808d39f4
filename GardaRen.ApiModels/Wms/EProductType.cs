/*
 * Product kinds with fixed codes; an unset value is Container (0), not Unknown (9).
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EProductType
    {
        Container = 0,
        Inner = 1,
        Single = 2,
        Carton = 3,
        Pale = 4,
        Roll = 5,
        Cage = 6,
        Pallet = 7,
        Virtual = 8,
        Unknown = 9,
    }
}
