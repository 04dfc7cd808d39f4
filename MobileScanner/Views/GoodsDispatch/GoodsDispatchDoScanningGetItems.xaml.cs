/*
 * Collects a scanned quantity and product serial numbers for one document line of a container and
 * product, keeping them in a page-level model. The caller pushes the page and awaits
 * PageClosedTask. It completes with true when Completed parses a quantity or Submit is pressed,
 * and with false on a confirmed cancel or on a back press when nothing has been scanned. Serial
 * numbers are gathered by pushing a scan modal over and over until the user stops.
 */
using MobileScanner.Models.GoodsDispatch;
using MobileScanner.Views.Shared;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsDispatch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsDispatchDoScanningGetItems : ContentPage
    {
        GoodsDispatchDoScanningGetItemsModel Model = new GoodsDispatchDoScanningGetItemsModel();


        public GoodsDispatchDoScanningGetItems(GardaRen.ApiModels.Wms.Container container, GardaRen.ApiModels.Wms.Product product, GardaRen.ApiModels.Wms.DocumentProductLine documentLine)
        {
            InitializeComponent();
            Model.Product = product;
            Model.Container = container;
            Model.DocumentLine = documentLine;

            Model.QtyRequested = documentLine.QtyRequested;
            Model.QtyAllocated = documentLine.QtyAllocated;
        }

        /// <summary>
        /// TaskCompletionSource.SetResult throws if called twice, so each path that closes the page
        /// must set the result only once.
        /// </summary>
        public Task<bool> PageClosedTask => Tcs.Task;
        TaskCompletionSource<bool> Tcs { get; set; } = new TaskCompletionSource<bool>();

        public async Task PopAwaitableAsync(bool result)
        {
            // The page is popped before the result is set, so the awaiting caller resumes only
            // after the page has left the navigation stack.
            await Navigation.PopAsync();
            Tcs.SetResult(result);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the back press once any quantity or serial has been scanned,
            // which sends the user through Cancel and its discard confirmation.
            if (Model.QtyScanned > 0 || Model.SerialNumbersScanned.Count > 0)
                return true;

            Tcs.SetResult(false);
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            QtyEntry.Focus();
        }

        private async void OnScanProductBarcodes(object Sender, EventArgs e)
        {

        }
        private async void OnScanSerialNumbers(object Sender, EventArgs e)
        {
            var getScan = new GetScanAwaitableModal("Scan product serial number.", "");
            await Navigation.PushAsync(getScan);

            // Each pass waits for the current modal to close. A false result or a blank scan ends
            // the loop; otherwise the value is added, and a new modal is pushed that shows the
            // last trimmed scan. For example, " ab12 " is stored as "AB12" and shown as "Last
            // scanned: ab12".
            while (true)
            {
                if (!await getScan.PageClosedTask) break;
                var scanned = getScan.Scan.Trim();
                if (scanned == "")
                    break;
                else
                {
                    Model.AddSerialNumberAndCheckUnique(getScan.Scan.Trim().ToUpper());
                }

                getScan = new GetScanAwaitableModal("Scan product serial number.", "Last scanned: " + scanned);
                await Navigation.PushAsync(getScan);
            }
        }
        private async void OnCancel(object sender, EventArgs e)
        {
            var result = await DisplayAlert("Discard data?", "You have scanned products or entered a qty, are you sure you want to cancel and discard this data?", "YES", "NO");
            if (result == true)
            {
                // Scanned data is cleared before closing with false.
                Model.QtyScanned = 0;
                Model.SerialNumbersScanned.Clear();
                await PopAwaitableAsync(false);
            }
        }

        private async void OnCompleted(object sender, EventArgs e)
        {
            // Null text becomes "", which fails parsing and takes the alert branch.
            if (Int32.TryParse(QtyEntry.Text?.Trim() ?? "", out var qty))
            {
                Model.QtyScanned = qty;
                await PopAwaitableAsync(true);
            }
            else
            {
                await DisplayAlert("Alert", $"Could not get a number from the value \"{QtyEntry.Text?.Trim()}\".", "OK");
                QtyEntry.Text = "";
                QtyEntry.Focus();
            }
        }

        private async void OnSubmit(object sender, EventArgs e)
        {
            await PopAwaitableAsync(true);
        }
    }
}
