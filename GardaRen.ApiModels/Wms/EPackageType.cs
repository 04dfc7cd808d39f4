/*
 * Package size classes with fixed codes; non-stackable pallets 7 to 9 mirror 4 to 6 in order.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EPackageType
    {
        Letter = 0,
        LargeLetter = 1,
        Packet = 2,
        Parcel = 3,
        FullPallet = 4,
        HalfPallet = 5,
        QuarterPallet = 6,
        NonStackableFullPallet = 7,
        NonStackableHalfPallet = 8,
        NonStackableQuarterPallet = 9,
    }
}
