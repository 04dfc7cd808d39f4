/*
 * Modal page that logs the user out: logout removes the stored token, replaces the shared token
 * helper and HTTP client, then closes the page; cancel only closes it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galbelio.MobileScanner.Utilities;

namespace MobileScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPage : ContentPage
    {
        public LogoutPage()
        {
            InitializeComponent();
        }

        public async void OnLogoutButton(object sender, EventArgs e)
        {
            try
            {
                Application.Current.Properties.Remove("Token");
                // New instances keep later requests from reusing the old session's helper or
                // client.
                App.TokenHelper = new TokenHelper();
                App.HttpClient = new System.Net.Http.HttpClient();

                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                // Failures, including from closing the page, are shown to the user instead of
                // escaping this async void handler.
                await DisplayAlert("Error", "There was a problem logging off.\n"+ ex.Message + "\n" + ex.InnerException?.Message, "OK");
            }
        }

        public async void OnCancelButton(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

    }
}
