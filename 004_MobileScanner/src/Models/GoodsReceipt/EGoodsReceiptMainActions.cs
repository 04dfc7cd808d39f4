using Xamarin.Forms;
using GardaRen.ApiModels.Wms;
using GardaRen.ApiModels;

namespace MobileScanner.Models.GoodsReceipt
{
    /// <summary>
    /// Tracks whether the receipt screen is expecting a barcode scan.
    /// </summary>
    public enum EGoodsReceiptMainActions
    {
        Nothing,
        WaitingForScan
    }
}
