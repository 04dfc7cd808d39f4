/*
 * Holds the state for scanning items against one product line of a dispatch document. The
 * constructor and UpdateModel take a document and a line id, then pick that line, its product and
 * a display id, and rebuild PackRecords as a grouped pack history. PickOneItem matches a scanned
 * code against the product and refuses once the pack records reach the allocated quantity.
 * Otherwise it asks the document client to pack one item and replaces DocumentProductLine with the
 * line that comes back. Every failure is reported by throwing an Exception whose message can be
 * shown to the user.
 */
using VALRIDOR.Utilities;
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MobileScanner.Models.GoodsDispatch
{
    public class GoodsDispatchDoScanningModel : ViewModelBase
    {

        private Document DocumentField { get; set; }
        public Document Document
        {
            get
            {
                return DocumentField;
            }
            set
            {
                DocumentField = value;
                this.OnPropertyChanged(nameof(Document));
            }
        }

        private DocumentProductLine DocumentProductLineField { get; set; }
        public DocumentProductLine DocumentProductLine
        {
            get
            {
                return DocumentProductLineField;
            }
            set
            {
                DocumentProductLineField = value;
                this.OnPropertyChanged(nameof(DocumentProductLine));
            }
        }

        private string DocumentIdField { get; set; }
        public string DocumentId
        {
            get
            {
                return this.DocumentIdField;
            }
            set
            {
                this.DocumentIdField = value;
                this.OnPropertyChanged(nameof(DocumentId));
            }
        }

        private WmsCompany CompanyField { get; set; }
        public WmsCompany Company
        {
            get
            {
                return CompanyField;
            }
            set
            {
                this.CompanyField = value;
                this.OnPropertyChanged(nameof(Company));
            }
        }

        private Product ProductField { get; set; }
        public Product Product
        {
            get
            {
                return ProductField;
            }
            set
            {
                this.ProductField = value;
                this.OnPropertyChanged(nameof(Product));
            }
        }

        public ObservableCollection<PackRecordDisplay> PackRecords { get; set; }

        public GoodsDispatchDoScanningModel(Document document, WmsCompany company, Guid documentProductLineId)
        {
            // Assigned through the backing field, so no change notification is raised for Company;
            // this is the only place it is set.
            CompanyField = company;
            // PackRecords must exist before UpdateModel runs, because UpdateModel clears it and
            // refills it.
            PackRecords = new ObservableCollection<PackRecordDisplay>();
            this.UpdateModel(document, documentProductLineId);
        }

        public void UpdateModel(Document document, Guid documentProductLineId)
        {
            Document = document;
            // First throws if the document has no line with this id; the next two assignments also
            // use backing fields and raise no notification.
            DocumentProductLineField = Document.ProductLines.First(f => f.Id == documentProductLineId);
            DocumentIdField = Document.Id.Int32FromZeroPaddedGuid().ToString();
            ProductField = DocumentProductLineField.Product;

            PackRecords.Clear();

            // Each packing record becomes a row of quantity 1, and its serial is found by
            // searching the items of all stock in the line's allocated containers. Rows are
            // grouped by date text, serial and user, and each group is added as one row whose Qty
            // is the group count. ToLongDateString drops the time of day, so three packs of the
            // same serial by the same user on one day become one row with Qty 3.
            this.DocumentProductLine.PackingRecords.Select(pack => new PackRecordDisplay
            {
                SerialNo = this.DocumentProductLine.AllocatedStockContainers.SelectMany(cont => cont.Stock).SelectMany(stock => stock.Items).First(f => f.Id == pack.ItemId).SerialNumber1,
                DisplayTime = pack.TimeStamp.ToLongDateString(),
                Qty = 1,
                User = pack.UserId
            }).GroupBy(g => new
            {
                g.DisplayTime,
                g.SerialNo,
                g.User
            }).ToList().ForEach(summary => PackRecords.Add(new PackRecordDisplay
            {
                DisplayTime = summary.Key.DisplayTime,
                Qty = summary.Count(),
                SerialNo = summary.Key.SerialNo,
                User = summary.Key.User
            }));
        }

        public async Task PickOneItem(string scan)
        {

            // Comparison is case-insensitive after trimming, so " ab12 " matches a product barcode
            // "AB12". A blank scan matches nothing, nor does a code the product does not have.
            var bc = scan?.Trim().ToLower() ?? "";
            // Only the first ScanningData entry's outer barcode is checked; when it is missing the
            // comparison is against "", which a non-blank scan never equals.
            if (bc != "" && (bc == this.Product.Barcode?.ToLower()
                || bc == this.Product.SKU?.ToLower()
                || bc == (this.Product.ScanningData.FirstOrDefault()?.OuterBarcode?.ToLower() ?? "")))
            {

                // With QtyAllocated 5 and five packing records already present, this throws before
                // any server call is made.
                if (this.DocumentProductLine.PackingRecords.Count >= this.DocumentProductLine.QtyAllocated)
                {
                    throw new Exception("This line is fully picked.");
                }

                var result = await App.DocumentClient.PackItem(this.Document.Id, this.DocumentProductLine.Id, 1);
                if (result.FailedResults.Any())
                {
                    throw new Exception("Failed to pack: " + result.FailedResults.First().Message + " " + result.Messages);
                }

                // The replacement line raises a change notification, but PackRecords is not
                // rebuilt here; it changes only on the next UpdateModel.
                this.DocumentProductLine = result.SuccessResults.First().ListItem;

            }
            else
            {
                // bc was lowercased above, so the message shows the trimmed scan in upper case.
                throw new Exception("Barcode " + bc.ToUpper() + " is not valid!");
            }

        }

    }

    /// <summary>
    /// One row of the grouped pack history shown for a line.
    /// </summary>
    public class PackRecordDisplay
    {
        public string SerialNo { get; set; }
        public string DisplayTime { get; set; }
        public int Qty { get; set; }
        public string User { get; set; }
    }


}
