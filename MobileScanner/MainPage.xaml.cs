using System;
using System.Threading.Tasks;
using MobileScanner.Views;
using MobileScanner.Views.ProductData;
using MobileScanner.Views.WarehouseMovement;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// One login page is kept for the life of the menu, so the same instance is pushed each
		/// time the token fails.
		/// </summary>
		readonly LoginPage lp = new LoginPage();	//For opening a new login page if the current one has expired.

		public MainPage()
		{
			InitializeComponent();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			try
			{
                var validToken = await App.TokenHelper.CheckToken();
                //Open the Login page if token is expired
                if (!validToken)
                {
					// The short delay gives the page time to finish appearing before another page
					// is pushed on top of it.
					await Task.Delay(100);
					await Navigation.PushAsync(lp);
				}

				// This still runs after the login page is pushed, so the label shows an empty name
				// when no token was loaded.
				userNameLabel.Text = await App.TokenHelper.UserName();
			}
            catch (Exception ex)
            {
                await DisplayAlert("Error", "There was an error showing the page.\n" + ex.Message + "\n" + ex.InnerException?.Message, "OK");
            }
        }

		public async void OnLogoutButton(object sender, EventArgs e)
		{
			//Navigate to the Logout page
			await Navigation.PushModalAsync(new LogoutPage());
		}

		public async void OnGoodsReceiptButton(object sender, EventArgs e)
		{
			try
			{
				//Create a page and push it onto the Navigation Stack.
				var gr = new Views.GoodsReceipt.GoodsReceiptMain();
				await Navigation.PushAsync(gr);
				// The model is set up after the push completes, once the page is on the navigation
				// stack.
				gr.InitializeModel();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", ex.Message ?? "", "OK");
			}
		}
          
		public async void OnGoodsDispatchButton(object sender, EventArgs e)
		{
			try
			{
                //Create a page form and push it onto the Navigation Stack.
				var gd = new Views.GoodsDispatch.GoodsDispatchMain();
				await Navigation.PushAsync(gd);
				gd.InitializeModel();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error", ex.Message ?? "", "OK");
			}
        }

		public async void OnLocateContainerButton(object sender, EventArgs e)
		{
			try
			{
				var lc = new LocateContainer();
				// The page is shown first so the scan has a page to return its result to.
				await Navigation.PushAsync(lc);

				//Start the next scan event without the user needing to see the Scanning page.
				await lc.DoScan();
			}
			catch (Exception ex)
			{
				await DisplayAlert("Error starting Locate Container.", ex.Message, "OK");
			}
		}

		public async void OnRegisterBarcodeButton(object sender, EventArgs e)
		{
			try
			{
				var pl = new ProductList();
				await Navigation.PushAsync(pl);
                pl.InitializeModel();
            }
            catch (Exception ex)
			{
				await DisplayAlert("Error starting Register Barcode.", ex.Message, "OK");
			}
		}
	}
}
