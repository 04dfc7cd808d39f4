/*
 * Holds the scanning state for one product on a goods receipt: the pack quantity, two batch
 * fields, the last barcode scanned and the serial numbers collected so far.
 */
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;

namespace MobileScanner.Models.GoodsReceipt
{
    public class GoodsReceiptDoScanningGetItemsModel : ViewModelBase
    {
        public List<String> SerialNumbers { get; set; }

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

        private int _PackQty { get; set; }
        public int PackQty
        {
            get => _PackQty;
            set
            {
                _PackQty = value;
                OnPropertyChanged("PackQty");
            }
        }


        private string _BatchInfo1 { get; set; }
        public string BatchInfo1
        {
            get => _BatchInfo1;
            set
            {
                _BatchInfo1 = value;
                OnPropertyChanged("BatchInfo1");
            }
        }

        private string _BatchInfo2 { get; set; }
        public string BatchInfo2
        {
            get => _BatchInfo2;
            set
            {
                _BatchInfo2 = value;
                OnPropertyChanged("BatchInfo2");
            }
        }

        public Product Product { get; set; }

        public string BarcodeScanned { get; set; }


        /// <summary>
        /// SerialNumbers must be assigned before the first call. Contains compares the strings
        /// exactly, so "ab1" and "AB1" are both accepted. A repeated serial returns false and
        /// changes nothing. Otherwise QtyScanned is set to the list's count rather than
        /// incremented, so after three distinct serials it is 3.
        /// </summary>
        public bool AddSerialNumberAndCheckUnique(string Scan)
        {
            if (SerialNumbers.Contains(Scan))
            { 
                return false;
            }
            else
            {
                SerialNumbers.Add(Scan);
                QtyScanned = SerialNumbers.Count;
                return true;
            }
        }

    }
}
