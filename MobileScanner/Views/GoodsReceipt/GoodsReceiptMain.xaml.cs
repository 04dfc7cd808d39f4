/*
 * Lets the user pick a company and open its goods receipt documents, either from the list or by
 * typing a number into the quick-find box. InitializeModel must run before the other handlers,
 * because it creates the model, fills the company picker and binds the list to the model's
 * collection for the selected company. Picking a company, coming back to the page with a list
 * selection, or closing a receipt page all lead to LoadDocuments, which refreshes that collection.
 * OpenDocument loads a receipt page, checks its type and status, pushes it, and waits for it to
 * close before reloading.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileScanner.Models.GoodsReceipt;
using System.Collections.Generic;
using VALRIDOR.Utilities;
using GardaRen.ApiModels.Wms;

namespace MobileScanner.Views.GoodsReceipt
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GoodsReceiptMain : ContentPage
	{
		GoodsReceiptMainModel _model;
        bool _busy = false;

        public GoodsReceiptMain ()
		{
			InitializeComponent ();
        }

        /// <summary>
        /// Any failure here shows an alert and pops this page, so the user is not left on a page
        /// with no companies.
        /// </summary>
        public async void InitializeModel()
        {
            try
            {
                _model = new GoodsReceiptMainModel();
                await _model.LoadCompaniesAsync();

                CompanyPicker.Title = "Select Company";
                statusLabel.Text = "";

                //generate list of companies:
                foreach (WmsCompany c in _model.WmsCompanies)
                {
                    CompanyPicker.Items.Add(c.Name);
                }

                //bind to the observable collection for the selected company:
                documentList.ItemsSource = _model.SelectedCompanyDocuments;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "There was an error opening the form: " + ex.Message + " " + ex.InnerException?.Message, "Okay");
                await Navigation.PopAsync();
            }
        }

        async void OnOpen(object sender, EventArgs e)
        {
            Button _button = (Button)sender;
            try
            {
                // The button's CommandParameter must be a GoodsReceiptDocumentListItem; a null or
                // other value throws, and the catch below reports it.
                GoodsReceiptDocumentListItem currentitem = (GoodsReceiptDocumentListItem)_button.CommandParameter;

                await OpenDocument(currentitem.Document.Id);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error loading goods receipt document: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            //update the currently selected document list, in case we got back to it from the receipt screen:
            if(documentList.SelectedItem != null)
            {
                // The null arguments are harmless because the handler ignores them and reloads for
                // the picker's current company.
                this.OnCompanyPickerChanged(null, null);
            }

            QuickFind.Focus();
        }

        async void OnCompanyPickerChanged(object sender, EventArgs e)
        {
            try
            {
                await LoadDocuments();
                documentList.Focus();
                
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error getting documents: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        private async Task OpenDocument(Guid id)
        {
            //open the receipt screen:
            GoodsReceiptDocument _doc = new GoodsReceiptDocument();
            
            // The document must be loaded before the checks below, which read _doc.Model.
            await _doc.LoadDocument(id);


            //only load the document if it has an allowed status, and if it is a GRPO or GRN, otherwise show a error:
            if (!(_doc.Model.Document.Type == EDocumentType.GoodsReceipt || _doc.Model.Document.Type == EDocumentType.DirectGoodsReceipt) ||
                !(new List<EDocumentStatus>() { EDocumentStatus.Pending, EDocumentStatus.Unloading, EDocumentStatus.Putaway }.Contains(_doc.Model.Document.Status)))
            {
                // Reached unless the type is GoodsReceipt or DirectGoodsReceipt and the status is
                // Pending, Unloading or Putaway; for example, a GoodsReceipt in any other status
                // stops here without navigating.
                await DisplayAlert("Error", "Document ID " + _doc.Model.DocumentId + " is not available for receipt.", "OK");
                return;
            }

             

            await Navigation.PushAsync(_doc);

  
            // Waiting for the receipt page to close means the reload below shows any changes made
            // there.
            await _doc.PageClosedTask;

            // Skipped with no company chosen, since LoadDocuments reads the picker's selected
            // item.
            if (_model.SelectedCompany != null)
                await LoadDocuments();
            

        }

        async void OnBackButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async Task LoadDocuments()
        {
            try
            {
                // The picker stays disabled until the finally block, so the selection cannot
                // change while SelectCompany runs.
                CompanyPicker.IsEnabled = false;
                statusLabel.Text = "Loading documents...";
                documentList.IsRefreshing = true;
                // The model is given the picker's displayed name, and a null selection throws
                // here.
                await _model.SelectCompany(CompanyPicker.SelectedItem.ToString());
                documentList.IsRefreshing = false;
                
                if (_model.SelectedCompanyDocuments.Count == 0)
                {
                    statusLabel.Text = "No documents found for this company.";
                }
                else
                {
                    statusLabel.Text = "";
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown for the caller's alert, and the finally block still
                // re-enables the picker.
                throw;
            }
            finally
            {
                documentList.IsRefreshing = false;
                CompanyPicker.IsEnabled = true;
            }
        }

        private async void OnQuickFindCompleted(object sender, EventArgs e)
        {
            try
            {
                //strip any gr characters from the value:
                string _parsekey = QuickFind.Text.ToUpper().Replace("GR", "");
              
                //try and parse a number from this string:
                // A failed parse throws, and the catch below shows it.
                int _docid = int.Parse(_parsekey);


                // For example, "gr123" becomes "123" after upper-casing and stripping, parses to
                // 123, and is turned into a Guid by ToZeroPaddedGuid.
                await OpenDocument(_docid.ToZeroPaddedGuid());
                // The box is cleared only after OpenDocument returns; on any exception the typed
                // text stays for correction.
                QuickFind.Text = null;
                
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error loading goods receipt document:" + Environment.NewLine + " " + ex.Message + " " + ex.InnerException?.Message, "OK");
                return;
            }


        }
    }
}
