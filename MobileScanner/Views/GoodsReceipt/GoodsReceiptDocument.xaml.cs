/*
 * Shows one goods receipt document and its product lines, building the model off the UI thread
 * before binding it. Scanning pushes a second page, waits for it to close, then rebuilds the model
 * from the same document Id. Callers await PageClosedTask, which completes with the value passed
 * to PopAwaitableAsync.
 */
using MobileScanner.Models.GoodsReceipt;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsReceipt
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GoodsReceiptDocument : ContentPage
	{
		public GoodsReceiptDocumentModel Model { get; set; }
		public Task<bool> PageClosedTask { get { return this.tcs.Task; } }
		private TaskCompletionSource<bool> tcs { get; set; }

		public async Task PopAwaitableAsync(bool result)
		{
			// The page is popped before the result is set, so awaiters resume only once it is off
			// the navigation stack.
			await this.Navigation.PopAsync();
			this.tcs.SetResult(result);
		}

		public GoodsReceiptDocument()
		{
			InitializeComponent();
			this.tcs = new TaskCompletionSource<bool>();
		}

		public async Task LoadDocument(Guid id)
		{
			loadingLabel.Text = "Loading Data...";
			await Task.Run(() => Model = new GoodsReceiptDocumentModel(id));

			this.BindingContext = Model;
			documentProductList.ItemsSource = Model.Document.ProductLines;
			loadingLabel.Text = "";
		}

		private async void OnClose(object sender, EventArgs e)
		{
			await this.PopAwaitableAsync(true);
		}

		private async void OnScanClick(object sender, EventArgs e)
		{
			try
			{
				var doScan = new GoodsReceiptDoScanning(this.Model.Document);
				await this.Navigation.PushAsync(doScan);
				await doScan.PageClosedTask;
				// The model is rebuilt from the document Id on a background thread, then the list
				// source is reassigned so the new lines show.
				Model = await Task.Run(() => new GoodsReceiptDocumentModel(Model.Document.Id));
				documentProductList.ItemsSource = Model.Document.ProductLines;
			}
			catch (Exception ex)
			{
				await this.DisplayAlert("Error", "Error starting scan process: " + ex.Message + " " + ex.InnerException?.Message, "OK");
			}
		}

		private async void OnMenuClick(object sender, EventArgs e)
		{
		}
	}
}
