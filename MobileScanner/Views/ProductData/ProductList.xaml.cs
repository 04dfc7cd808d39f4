/*
 * Lets the user pick a company, browse and search its products, and open a product for barcode
 * registration. InitializeModel must be called after construction: it creates the
 * ProductListModel, fills the company picker and binds the list view to Model.ProductList. Later
 * handlers never rebind the list view. Changing the company, searching and clearing each call the
 * model with the selected company and a search text, then set the status label from the product
 * count. Opening a product pushes a RegisterBarcode page, waits for it to close, then reloads the
 * list with the current search text.
 */
using MobileScanner.Models.ProductData;
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.ProductData
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductList : ContentPage
    {
        /// <summary>
        /// Null until InitializeModel runs, and every handler uses it, so the handlers depend on
        /// that call coming first.
        /// </summary>
        ProductListModel Model;
        public ProductList()
        {
            InitializeComponent();
        }

        private async void OnBackButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its errors; any failure is
        /// shown in an alert and the page pops itself.
        /// </summary>
        public async void InitializeModel()
        {
            try
            {
                statusLabel.Text = "Loading Company List...";
                Model = new ProductListModel();

                await Model.LoadCompaniesAsync();

                CompanyPicker.Title = "Select Company";
                statusLabel.Text = "";
                foreach (WmsCompany c in Model.CompanyList)
                {
                    CompanyPicker.Items.Add(c.Name);
                }

                // The list view is bound only here, so later loads must show up through
                // Model.ProductList.
                ProductListView.ItemsSource = Model.ProductList;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "There was an error opening the form: " + ex.Message + " " + ex.InnerException?.Message,"Close");
                await Navigation.PopAsync();
            }
        }

        private async void OnCompanyPickerChangedAsync(object sender, EventArgs e)
        {

            try
            {
                statusLabel.Text = "Loading products...";
                // Clearing the entry first means a company change always passes a null filter on
                // the next line and loads the unfiltered list.
                SearchEntry.Text = null;
                await Model.SelectCompanyAsync(CompanyPicker.SelectedItem.ToString(), SearchEntry.Text);
                SetProductLabel();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error getting products: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        private void SetProductLabel()
        {
            // Only the label reacts to an empty result; the bound list view is left as it is.
            if(Model.ProductList.Count == 0)
            {
                statusLabel.Text = "No products found for this company.";
            }
            else
            {
                statusLabel.Text = "";
            }
        }

        private async void OnOpenMenu(object sender, EventArgs e)
        {
            MenuItem m = (MenuItem)sender;
            // The command parameter carries the product's Guid, which RegisterBarcodeOpen looks up
            // in the current list.
            Guid guid = (Guid)m.CommandParameter;
            await RegisterBarcodeOpen(guid);
        }

        private async void OnOpenButton(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            Guid guid = (Guid)b.CommandParameter;
            await RegisterBarcodeOpen(guid);
        }

        private async Task RegisterBarcodeOpen(Guid id)
        {
            try
            {
                // First throws if no listed product has this id, and the catch below turns that
                // into an alert.
                Product p = Model.ProductList.First((f) => f.Id == id);
                RegisterBarcode registerBarcode = new RegisterBarcode(Model.CompanySelected,p);
                await Navigation.PushAsync(registerBarcode);
                // This waits until the barcode page closes, so the reload that follows runs after
                // any changes made there and keeps the current search text.
                await registerBarcode.PageClosedTask;

                //reload current list
                await Model.LoadProductList(Model.CompanySelected, SearchEntry.Text);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error loading product data: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        private async void OnSearchButtonClicked(object sender, EventArgs e)
        {
            try
            {
               await Model.LoadProductList(Model.CompanySelected, SearchEntry.Text);
                SetProductLabel();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error searching products: " + ex.Message + ".", "OK");
            }
        }

        private async void OnClearSearchClicked(object sender, EventArgs e)
        {
            try
            {
                // The entry is cleared so that the search box matches the unfiltered list loaded
                // next.
                SearchEntry.Text = null;

                await Model.LoadProductList(Model.CompanySelected, null);

                SetProductLabel();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error clearing search results: " + ex.Message, "OK");
                // Unlike a failed search, a failed clear also closes this page.
                await Navigation.PopAsync();
            }
        }
    }
}
