/*
 * Lets the user register a barcode for a product through a model bound as the page's
 * BindingContext, and reports how the page closed. Callers await PageClosedTask, which gets true
 * after a successful save and false after a failed save or a confirmed close.
 */
using MobileScanner.Models.ProductData;
using MobileScanner.Views.Shared;
using GardaRen.ApiModels.Wms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.ProductData
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegisterBarcode : ContentPage
	{
		private RegisterBarcodeModel Model;

		/// <summary>
		/// Completes only through PopAwaitableAsync.
		/// </summary>
		public Task<bool> PageClosedTask { get { return Tcs.Task; } }
		private TaskCompletionSource<bool> Tcs { get; set; }
		public async Task PopAwaitableAsync(bool result)
		{
			await Navigation.PopAsync();
			// The result is set after the pop finishes, so awaiting callers resume once the page
			// is gone.
			Tcs.SetResult(result);
		}

		public RegisterBarcode(WmsCompany wmsCompany, Product product)
		{
			InitializeComponent();
			Tcs = new TaskCompletionSource<bool>();

			Model = new RegisterBarcodeModel(wmsCompany, product);
			BindingContext = Model;
		}

		private async void Button_Clicked_Save(object sender, EventArgs e)
		{
			try
			{
				await Model.SaveData();
				await PopAwaitableAsync(true);
			}
			catch (Exception ex)
			{
				// A failed save still closes the page, reporting false.
				await DisplayAlert("Error saving", "There was an error saving the scanning data:" + Environment.NewLine + ex.Message + Environment.NewLine + ex.InnerException?.Message, "Close.");
				await PopAwaitableAsync(false);
			}
		}

		private async void Button_Clicked_Close(object sender, EventArgs e)
		{
			try
			{
				string action = await DisplayActionSheet("Close without saving changes?", null, null, "Close without saving", "Cancel");
				// The returned button text is compared, so it must match the label above exactly;
				// Cancel or dismissing leaves the page open.
				if (action == "Close without saving")
					await PopAwaitableAsync(false);
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", "Error closing the page: " + ex.Message, "Ok");
				await PopAwaitableAsync(false);
			}
		}
	}
}
