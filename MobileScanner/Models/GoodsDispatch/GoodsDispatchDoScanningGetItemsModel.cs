/*
 * Holds the state of one dispatch line while its items are scanned: the container, the document
 * line, the product and the requested, allocated, picked and scanned quantities. The bindable
 * properties raise a property-changed notification on every set, so bound views refresh.
 * AddProductScanCount checks each scan against the product's code and counts it on a match.
 */
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MobileScanner.Models.GoodsDispatch
{
    public class GoodsDispatchDoScanningGetItemsModel : ViewModelBase
    {
        public List<string> SerialNumbersScanned { get; set; }
        public Container Container { get; set; }
        public DocumentProductLine DocumentLine { get; set; }

        private int _QtyScanned { get; set; }
        public int QtyScanned
        {
            get => _QtyScanned;
            set
            {
                _QtyScanned = value;
                OnPropertyChanged("QtyScanned");
            }
        }

        private int _QtyRequested { get; set; }
        public int QtyRequested
        {
            get => _QtyRequested;
            set
            {
                _QtyRequested = value;

                OnPropertyChanged("QtyRequested");
            }
        }

        private int _QtyAllocated { get; set; }
        public int QtyAllocated
        {
            get => _QtyAllocated;
            set
            {
                _QtyAllocated = value;
                OnPropertyChanged("QtyAllocated");
            }
        }

        private int _QtyPicked { get; set; }
        public int QtyPicked
        {
            get => _QtyPicked;
            set
            {
                _QtyPicked = value;
                OnPropertyChanged("QtyPicked");
            }
        }

        private Product _Product { get; set; }
        public Product Product
        {
            get => _Product;
            set
            {
                _Product = value;
                OnPropertyChanged("Product");
            }
        }

        public async Task<Tuple<bool, string>> AddSerialNumberAndCheckUnique(string Scan)
        {
            // Every call returns false with a fixed message and leaves SerialNumbersScanned
            // unchanged.
            return await Task.FromResult(new Tuple<bool, string>(false, "Function not available."));
        }

        public bool AddProductScanCount(string Scan)
        {
            // Barcode is compared when it is set and SKU otherwise. Both sides are upper-cased and
            // the scan is trimmed, so a scan of "abc123 " matches a barcode "ABC123" and
            // QtyScanned goes up by one.
            if((Product?.Barcode??Product.SKU).ToUpper() == Scan.Trim().ToUpper())
            {
                QtyScanned++;

                return true;
            }

            return false;
        }
    }
}
