/*
 * Lists the kinds of warehouse document, each with a fixed integer code.
 */
namespace GardaRen.ApiModels.Wms
{
    public enum EDocumentType
    {
        /// <summary>
        /// As value 0, GoodsReceipt is also what an unset field of this type holds.
        /// </summary>
        GoodsReceipt = 0,
        GoodsDispatch = 1,
        WarehouseMovement = 2,
        ProductAssembly = 3,
        DeAllocation = 4,
        CustomerReturn = 5,
        ProductSplit = 6,
        FastStockCheck = 7,
        DirectGoodsReceipt = 8,
        DirectGoodsDispatch = 9,
        TransportRequest = 10,
        StockAdjustment = 11,
        PurchaseOrder = 12,
        AttributeCapture = 13,
        BondedGoodsReceipt = 14,
        BondedGoodsRelease = 15,
    }
}
