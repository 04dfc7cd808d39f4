/*
 * Collects one scanned code for a caller, typed into an entry or read with the ZXing camera
 * scanner, and stores it in Scan as trimmed upper case. Callers show the page and await
 * PageClosedTask; PopAwaitableAsync pops the page and then completes that task, with true when
 * Scan was set. The page is its own BindingContext, so Header and Detail bind straight to these
 * properties. Errors show an alert, then close with false.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GetScanAwaitableModal : ContentPage
    {
        /// <summary>
        /// Set in the constructor before BindingContext is assigned so bindings read them; later
        /// sets raise no change notification.
        /// </summary>
        public string Header { get; set; }
        public string Detail { get; set; }
        public string Scan { get; set; }
        
        public async Task PopAwaitableAsync(bool result = true)
        {
            await Navigation.PopAsync();

            // SetResult may run only once per page; a second call throws. Awaiters of
            // PageClosedTask resume only after the pop, with false when no scan was taken.
            tcs.SetResult(result);
        }

        public Task<bool> PageClosedTask { get { return tcs.Task; } }

        TaskCompletionSource<bool> tcs { get; set; }

        public GetScanAwaitableModal(string header, string detail)
        {
            InitializeComponent();

            Header = header;
            Detail = detail;

            BindingContext = this;
            tcs = new TaskCompletionSource<bool>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Focuses the entry on each appearance so input goes into it without a tap.
            ScanEntry.Focus();
        }

        private async void OnCompleted(object sender, EventArgs e)
        {
            try
            {
                // Null or blank text still completes with true and an empty Scan; " ab1 " becomes
                // "AB1".
                Scan = ScanEntry.Text?.Trim().ToUpper() ?? "";
                
                await PopAwaitableAsync();
            }
            catch (Exception ex)
            {
                // The page closes even on error so awaiting callers are not left waiting; false
                // tells them Scan may be unset.
                await DisplayAlert("Error", "Error processing the scan data: " + ex.Message + " " + ex.InnerException?.Message, "OK");
                await PopAwaitableAsync(false);
            }
        }

        private async void OnUseCamera(object sender, EventArgs e)
        {
            try
            {
                var scanner = new ZXing.Mobile.MobileBarcodeScanner();
                var result = await scanner.Scan();
                // A null result leaves the page open and the task pending, so the user can still
                // type a code.
                if(result != null)
                {
                    Scan = result.Text.Trim().ToUpper();
                    await PopAwaitableAsync();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error getting a scan with the camera: " + ex.Message + " " + ex.InnerException?.Message, "OK");
                await PopAwaitableAsync(false);
            }
        }
    }
}
