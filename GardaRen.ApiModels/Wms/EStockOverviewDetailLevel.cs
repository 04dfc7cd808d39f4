/*
 * Detail levels for a stock overview; Product, code 0, is the default.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EStockOverviewDetailLevel
    {
        Product = 0,
        Container = 1,
        Document = 2,
    }
}
