/*
 * Holds the view data for scanning against one goods receipt document. The document is passed in,
 * and the company is resolved from it. The numeric display id is derived from its Guid. The bay
 * location and the flag for products not on the notification are bound to the view. Each scanned
 * product is kept as a ProductScan row in Scans.
 */
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using VALRIDOR.Utilities;

namespace MobileScanner.Models.GoodsReceipt
{
    public class GoodsReceiptDoScanningModel : ViewModelBase
    {
        #region ViewData
        private Document _document { get; set; }
        public Document Document
        {
            get => _document;
            set
            {
                _document = value;

                OnPropertyChanged("Document");
            }
        }

        private String _documentId { get; set; }
        public String DocumentId
        {
            get => _documentId;
            set
            {
                _documentId = value;

                OnPropertyChanged("DocumentId");
            }
        }

        private WmsCompany _company { get; set; }
        public WmsCompany Company
        {
            get => _company;
            set
            {
                _company = value;

                OnPropertyChanged("Company");
            }
        }

        private string _scanToBayLocation { get; set; }
        public string ScanToBayLocation
        {
            get => _scanToBayLocation;
            set
            {
                _scanToBayLocation = value;
                OnPropertyChanged("ScanToBayLocation");
            }
        }

        private bool _ignoreUnNotifiedProduct { get; set; }
        public bool IgnoreUnNotifiedProduct
        {
            get => _ignoreUnNotifiedProduct;
            set
            {
                _ignoreUnNotifiedProduct = value;
                OnPropertyChanged("IgnoreUnNotifiedProduct");
            }
        }

        /// <summary>
        /// Not created by the constructor, so it stays null until a caller assigns a collection.
        /// </summary>
        public ObservableCollection<ProductScan> Scans { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The company lookup blocks on the company list and throws InvalidOperationException if
        /// none has the document's CompanyId. IgnoreUnNotifiedProduct is set through its property,
        /// so it raises a notification, unlike the direct field assignments before it.
        /// </summary>
        public GoodsReceiptDoScanningModel(Document document)
        {            
            _document = document;
            _company = Task.Run(() => App.CompanyClient.GetListAsync()).Result.First(f => f.Id == _document.CompanyId);
            _documentId = _document.Id.Int32FromZeroPaddedGuid().ToString();
            IgnoreUnNotifiedProduct = false;
        }
        #endregion
    }

    /// <summary>
    /// One row of the scan list. It holds the fetched product and container, whether the row was
    /// submitted and any error, plus preformatted text columns. Quantities are kept as strings for
    /// display. The class raises no change notifications, so editing a row already in Scans does
    /// not refresh its bindings.
    /// </summary>
    public class ProductScan
    {
        public string ProductBarcodeScanned { get; set; }
        public Product ProductData { get; set; }
        public Container ContainerData { get; set; }
        public bool Submitted { get; set; }
        public string ErrorMessage { get; set; }
        public string Sku { get; set; }
        public string Description { get; set; }
        public string Container { get; set; }
        public string Location { get; set; }
        public string QtyBooked { get; set; }
        public string PackQty { get; set; }
        public string Total { get; set; }
    }






}
