/*
 * Lets the user pick a company, lists that company's documents and opens one for packing.
 * InitializeModel must be called before the page is used, since it creates the model, fills the
 * picker with company names and binds the list to the model's document collection. Documents
 * reload through LoadDocuments, which passes the picked company name to the model, when the picker
 * changes, after a document page closes, and on reappearing with a row selected. A document opens
 * from a list button or from a number typed into QuickFind, and both paths go through
 * OpenDocument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GardaRen.ApiModels.Wms;
using MobileScanner.Models.GoodsDispatch;
using VALRIDOR.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsDispatch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsDispatchMain : ContentPage
    {
        /// <summary>
        /// Stays null until InitializeModel runs, and every handler below reads it.
        /// </summary>
        GoodsDispatchMainModel Model;

        public GoodsDispatchMain()
        {
            InitializeComponent();
        }

        public async void InitializeModel()
        {
            try
            {
                Model = new GoodsDispatchMainModel();
                await Model.LoadCompaniesAsync();

                // Populate the company picker.
                CompanyPicker.Title = "Select Company";
                statusLabel.Text = "";
                // Populate list from WMS companies
                foreach (var t in Model.WmsCompanies)
                {
                    CompanyPicker.Items.Add(t.Name);
                }

                // The list is bound once, to the collection the model holds at this point.
                documentList.ItemsSource = Model.SelectedCompanyDocuments;
            }
            catch (Exception e)
            {
                await DisplayAlert("Error", "There was an error opening the form: " + e.Message + " " + e.InnerException?.Message, "Okay");
                // The page closes itself on failure, because without a model none of its handlers
                // can work.
                await Navigation.PopAsync();
            }
        }

        private async Task OpenDocument(Guid id)
        {
            var doc = new GoodsDispatchDocument(id);

            // Check if document is available for packing and open the page.  Otherwise cancel and display error.
            if (doc.Model.Document.Type != EDocumentType.GoodsDispatch ||
                !new List<EDocumentStatus>() { EDocumentStatus.Allocated, EDocumentStatus.Picking }.Contains(doc.Model.Document.Status))
            {
                // A document passes only if it is of type GoodsDispatch and its status is
                // Allocated or Picking. Anything else stops here, and the page is never pushed.
                await DisplayAlert("Error", $"Document ID {doc.Model.DocumentId} is not available for packing.", "OK");
                return;
            }

            await Navigation.PushAsync(doc);
            // Waits until the document page closes, so the refresh below sees any changes made
            // while packing.
            await doc.PageClosedTask;

            // Refresh document list if company has been selected.
            if (Model.SelectedCompany != null)
            {
                await LoadDocuments();
            }
        }

        private async void OnOpen(object sender, EventArgs e)
        {
            var b = (Button)sender;
            try
            {
                // The button's CommandParameter carries the row's Document, and its Id is what
                // gets opened.
                await OpenDocument(((Document)b.CommandParameter).Id);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error loading goods dispatch document: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refresh document list if a document has been selected.
            if (documentList.SelectedItem != null)
            {
                // Passing nulls works because the handler ignores both arguments.
                OnCompanyPickerChanged(null, null);
            }
            // Focus moves to QuickFind each time the page shows, so typed input goes straight
            // there.
            QuickFind.Focus();
        }

        // Called when user selects company from picker.
        async void OnCompanyPickerChanged(object sender, EventArgs e)
        {
            try
            {
                await LoadDocuments();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error getting documents: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        private async Task LoadDocuments()
        {
            // Load documents in background.
            try
            {
                statusLabel.Text = "Loading documents...";
                // The picker stays disabled until the finally block, so no other company can be
                // chosen while a load is running.
                CompanyPicker.IsEnabled = false;
                documentList.IsRefreshing = true;
                // The model replaces the company's documents. If this throws, the catch shows the
                // message, and the finally still clears the refresh spinner.
                await Model.SelectCompany(CompanyPicker.SelectedItem.ToString());
                if (Model.SelectedCompanyDocuments.Count == 0)
                {
                    statusLabel.Text = "No documents found for this company.";
                }
                else
                {
                    statusLabel.Text = "";
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                await DisplayAlert("Error.", "Error getting documents: " + e.Message, "OK");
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
                // For example, "gd42" becomes "GD42" and then "42". Every occurrence of "GD" is
                // removed, not only a prefix.
                string quickFindText = QuickFind.Text.ToUpper().Replace("GD", "");

                // Text that is not a whole number makes Parse throw, and the catch below reports
                // it.
                int integerId = int.Parse(quickFindText);

                // Convert to zero-padded Guid
                var docId = integerId.ToZeroPaddedGuid();

                await OpenDocument(docId);
                // The box is cleared after OpenDocument returns, whether the document page was
                // closed or the document was rejected. It keeps its text only if an exception
                // occurred.
                QuickFind.Text = null;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "There was a problem opening the document:" + Environment.NewLine + ex.Message, "OK");
            }
        }
    }
}
