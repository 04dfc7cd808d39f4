using MobileScanner.Models.GoodsDispatch;
using GardaRen.ApiModels.Wms;
using Plugin.Settings;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsDispatch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsDispatchDoScanning : ContentPage
    {
        private GoodsDispatchDoScanningModel Model { get; set; }


        public GoodsDispatchDoScanning(Document document, Guid documentProductLineId, WmsCompany company)
        {
            InitializeComponent();

            tcs = new TaskCompletionSource<bool>();

            try
            {
                scanList.IsRefreshing = true;

                Model = new GoodsDispatchDoScanningModel(document, company, documentProductLineId);

                BindingContext = Model;
            }
            catch (Exception x)
            {
                System.Console.WriteLine(x);
                DisplayAlert("ERROR", x.Message, "OK");

                // Pops once the caller has pushed the page and it appears; the page has not been
                // pushed yet at this point.
                Appearing += async (s, e) => await PopAwaitableAsync(false);

            }
            finally
            {
                scanList.IsRefreshing = false;

                ProductTextEntry.Focus();
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            ProductTextEntry.Focus();
        }
        /// <summary>
        /// Completes with true on Close or fully packed, false when construction failed; callers
        /// await this to know the page is gone.
        /// </summary>
        public Task<bool> PageClosedTask { get { return tcs.Task; } }
        private TaskCompletionSource<bool> tcs { get; set; }
        public async Task PopAwaitableAsync(bool result)
        {
            // Only the first call pops: a second (two scans both fully packed, or Close after
            // auto-close) would pop the page below and set the result twice.
            if (popping) return;
            popping = true;
            await Navigation.PopAsync();

            tcs.SetResult(result);
        }
        private bool popping;

        private async void OnClose(object sender, EventArgs e)
        {
            await PopAwaitableAsync(true);
        }

        private async void OnProductTextEntryCompleted(object sender, EventArgs e)
        {
            try
            {
                scanList.IsRefreshing = true;

                await Model.PickOneItem(ProductTextEntry.Text);
            }
            catch (Exception x)
            {
                System.Console.WriteLine(x);
                await DisplayAlert("ERROR", x.Message, "OK");
            }
            finally
            {
                // Clears the entry so the next barcode scan starts from an empty field.
                ProductTextEntry.Text = "";
                scanList.IsRefreshing = false;

                ProductTextEntry.Focus();
            }


            // Runs even when the scan failed, but not when Model is null from a failed constructor.
            // Equality only: a packed quantity that overshoots the allocation never closes the page.
            if (Model != null && Model.DocumentProductLine.QtyAllocated == Model.DocumentProductLine.QtyPacked)
            {
                await DisplayAlert("Fully Packed", "", "OK");

                await PopAwaitableAsync(true);
            }
        }
    }
}
