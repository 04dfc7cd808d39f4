/*
 * Drives the goods receipt start screen. It loads the company list, resolves a chosen company by
 * name and fills SelectedCompanyDocuments with that company's receipts that are pending or
 * unloading. CurrentAction records what the screen should do next and starts at Nothing.
 * LoadCompaniesAsync must finish before SelectCompany, because the name lookup searches
 * WmsCompanies.
 */
using VALRIDOR.Utilities;
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MobileScanner.Models.GoodsReceipt
{
    public class GoodsReceiptMainModel : ViewModelBase
    {
        public List<WmsCompany> WmsCompanies { get; set; }
        private WmsCompany _SelectedCompany { get; set; }
        public WmsCompany SelectedCompany
        {
            get => _SelectedCompany;
            set
            {
                _SelectedCompany = value;
                OnPropertyChanged("SelectedCompany");
            }
        }

        private ObservableCollection<GoodsReceiptDocumentListItem> SelectedCompanyDocumentsField { get; set; }
        public ObservableCollection<GoodsReceiptDocumentListItem> SelectedCompanyDocuments
        {
            get => SelectedCompanyDocumentsField;
            set
            {
                SelectedCompanyDocumentsField = value;
                OnPropertyChanged("SelectedCompanyDocuments");
            }
        }
        public EGoodsReceiptMainActions CurrentAction { get; set; }

        public GoodsReceiptMainModel()
        {
            WmsCompanies = new List<WmsCompany>();
            SelectedCompanyDocuments = new ObservableCollection<GoodsReceiptDocumentListItem>();
            CurrentAction = EGoodsReceiptMainActions.Nothing;
        }

        #region Functions

        public async Task LoadCompaniesAsync()
        {
            WmsCompanies = await App.CompanyClient.GetListAsync();
        }

        /// <summary>
        /// First throws InvalidOperationException when no loaded company has this exact name, for
        /// example when WmsCompanies is still empty. The list is cleared before the requests, so
        /// the view shows nothing while they run.
        /// </summary>
        public async Task SelectCompany(string companyName)
        {
            SelectedCompany = WmsCompanies.First(f => f.Name == companyName);
            SelectedCompanyDocuments.Clear();

            (from t in
                    await Task.WhenAll(
                        App.DocumentClient.GetListAsync(false, false, SelectedCompany.Id, EDocumentType.GoodsReceipt, EDocumentStatus.Pending, null, null, null, null, null),
                        App.DocumentClient.GetListAsync(false, false, SelectedCompany.Id, EDocumentType.GoodsReceipt, EDocumentStatus.Unloading, null, null, null, null, null),
                        App.DocumentClient.GetListAsync(false, false, SelectedCompany.Id, EDocumentType.DirectGoodsReceipt, EDocumentStatus.Pending, null, null, null, null, null),
                        App.DocumentClient.GetListAsync(false, false, SelectedCompany.Id, EDocumentType.DirectGoodsReceipt, EDocumentStatus.Unloading, null, null, null, null, null))
                select t).SelectMany(t => t).OrderByDescending(o => o.Auditing.CreatedTimestamp).Where(w => w.CompanyId == SelectedCompany.Id && !SelectedCompanyDocuments.Any(a => a.Document.Id == w.Id))
            .ToList().ForEach(s =>
            {
                // For example, a document whose Ref1 is "A" and Ref2 is "B" shows "A" and "B" on
                // two lines.
                SelectedCompanyDocuments.Add(new GoodsReceiptDocumentListItem()
                {
                    Document = s,
                    DocumentId = "Document Id: " + s.Id.Int32FromZeroPaddedGuid().ToString(),
                    Reference = s.Ref1 + Environment.NewLine + s.Ref2,
                    DocumentType = s.Type.ToDisplayName(),
                }); 
            });
        }

        #endregion
    }

    /// <summary>
    /// A display row for a receipt document. The text fields are preformatted, and the document
    /// itself is kept for navigation.
    /// </summary>
    public class GoodsReceiptDocumentListItem
    {
        public String DocumentId { get; set; }
        public String Reference { get; set; }
        public String DocumentType { get; set; }
        public Document Document { get; set; }
    }

    /// <summary>
    /// The next step for the start screen to take.
    /// </summary>
    public enum EGoodsReceiptMainActions
    {
        Nothing,
        NavigateToDocumentInput,
        ReloadCompanyDocuments
    }
}
