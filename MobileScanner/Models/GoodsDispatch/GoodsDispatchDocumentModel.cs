/*
 * Loads one dispatch document by its Guid and prepares its display values: the owning company, a
 * numeric document id and the status display name.
 */
using VALRIDOR.Utilities;
using GardaRen.ApiModels.Wms;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MobileScanner.Models.GoodsDispatch
{
    public class GoodsDispatchDocumentModel : ViewModelBase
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
        /// The fields are assigned directly, bypassing the setters, so no change notifications fire
        /// during construction. Each Task.Run(...).Result blocks until the call finishes, and
        /// failures surface as AggregateException. First throws InvalidOperationException when no
        /// company has the document's CompanyId, so the document must be fetched before the company
        /// lookup.
        /// </summary>
        public GoodsDispatchDocumentModel(Guid documentId)
        {
            _Document = Task.Run(() => App.DocumentClient.GetDocumentAsync(documentId, false)).Result;
            _Company = Task.Run(() => App.CompanyClient.GetListAsync()).Result.First(f => f.Id == _Document.CompanyId);
            _DocumentId = _Document.Id.Int32FromZeroPaddedGuid().ToString();
            _Status = _Document.Status.ToDisplayName();
        }
    }
}
