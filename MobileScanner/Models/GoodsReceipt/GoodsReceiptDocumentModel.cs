/*
 * Loads one goods receipt document by its Guid and prepares its display values: the owning
 * company, a numeric document id and the status display name.
 */
using VALRIDOR.Utilities;
using GardaRen.ApiModels.Wms;
using System;
using System.Linq;

namespace MobileScanner.Models.GoodsReceipt
{
    public class GoodsReceiptDocumentModel : ViewModelBase
    {
        private Document _Document { get; set; }
        public Document Document
        {
            get => _Document;
            set
            {
                _Document = value;
                OnPropertyChanged("Document");
            }
        }

        private String _DocumentId { get; set; }
        public string DocumentId
        {
            get => _DocumentId;
            set
            {
                _DocumentId = value;
                OnPropertyChanged("DocumentId");
            }
        }

        private WmsCompany _Company { get; set; }
        public WmsCompany Company
        {
            get => _Company;
            set
            {
                _Company = value;
                OnPropertyChanged("Company");
            }
        }

        private string _Status { get; set; }
        public string Status
        {
            get => _Status;
            set
            {
                _Status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Each .Result blocks the calling thread until that request finishes. The document must
        /// load first, because the company is matched on its CompanyId. First throws when no
        /// company matches. Assigning the fields directly raises no change notifications.
        /// </summary>
        public GoodsReceiptDocumentModel(Guid documentId)
        {
            _Document = App.DocumentClient.GetDocumentAsync(documentId, false).Result;
            _Company = App.CompanyClient.GetListAsync().Result.First(f => f.Id == _Document.CompanyId);
            _DocumentId = _Document.Id.Int32FromZeroPaddedGuid().ToString();
            _Status = _Document.Status.ToDisplayName();
        }
    }
}
