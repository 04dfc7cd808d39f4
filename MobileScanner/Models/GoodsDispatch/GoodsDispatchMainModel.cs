/*
 * Backs the goods dispatch start screen. LoadCompaniesAsync fills WmsCompanies from the company
 * client, and SelectCompany must run after it. SelectCompany picks a company by name and refills
 * SelectedCompanyDocuments with that company's allocated goods dispatch documents as display rows,
 * newest first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using VALRIDOR.Utilities;
using GardaRen.ApiModels.Wms;
using GardaRen.ApiModels;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;

namespace MobileScanner.Models.GoodsDispatch
{
    /// <summary>
    /// CurrentAction starts at Nothing, and no code here sets it to any other value.
    /// </summary>
    public enum EGoodsDispatchMainActions
    {
        Nothing,
        WaitingForScan
    }

    public class GoodsDispatchMainModel : ViewModelBase
    {

        public List<WmsCompany> WmsCompanies { get; set; }
        private WmsCompany _SelectedCompany { get; set; }
        public WmsCompany SelectedCompany
        {
            get
            {
                return _SelectedCompany;
            }
            set
            {
                _SelectedCompany = value;
                this.OnPropertyChanged(nameof(SelectedCompany));
            }
        }

        public ObservableCollection<GoodsDispatchDocumentListItem> SelectedCompanyDocuments { get; set; }

        public EGoodsDispatchMainActions CurrentAction { get; set; }

        public GoodsDispatchMainModel()
        {
            WmsCompanies = new List<WmsCompany>();
            SelectedCompanyDocuments = new ObservableCollection<GoodsDispatchDocumentListItem>();
            CurrentAction = EGoodsDispatchMainActions.Nothing;
        }

        public async Task LoadCompaniesAsync()
        {
            WmsCompanies = await App.CompanyClient.GetListAsync();
        }

        public async Task SelectCompany(string companyName)
        {
            // First throws if no company has this name, which also happens when the companies have
            // not been loaded yet.
            SelectedCompany = WmsCompanies.First(f => f.Name == companyName);

            // Cleared before the fetch so that documents from a previously selected company do not
            // stay in the list.
            SelectedCompanyDocuments.Clear();

            // WhenAll over a single task gives an array holding one result list, which is
            // flattened by SelectMany below.
            var documents = await Task.WhenAll(
                App.DocumentClient.GetListAsync(false, false, SelectedCompany.Id, EDocumentType.GoodsDispatch, EDocumentStatus.Allocated)
                );

            // Keeps only documents whose CompanyId matches and whose id is not already listed.
            // Each row shows "Document Id: " followed by the converted id, with Ref1 and Ref2 on
            // separate lines.
            documents.SelectMany(t => t).OrderByDescending(o => o.Auditing.CreatedTimestamp)
                .Where(w => w.CompanyId == SelectedCompany.Id && SelectedCompanyDocuments.All(a => a.Document.Id != w.Id))
                .ToList().ForEach(s =>
                    SelectedCompanyDocuments.Add(
                        new GoodsDispatchDocumentListItem()
                        {
                            Document = s,
                            DocumentId = "Document Id: " + s.Id.Int32FromZeroPaddedGuid().ToString(),
                            Reference = s.Ref1 + Environment.NewLine + s.Ref2,
                            DocumentType = s.Type.ToDisplayName()
                        })
                );

        }

    }

    /// <summary>
    /// A display row that pairs the formatted text with the Document it came from.
    /// </summary>
    public class GoodsDispatchDocumentListItem
    {
        public string DocumentId { get; set; }
        public string Reference { get; set; }
        public string DocumentType { get; set; }
        public Document Document { get; set; }
    }
}
