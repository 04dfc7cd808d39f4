/*
 * Login page that restores the saved application address, user name and secure-connection choice
 * from the application properties, checks the three inputs and builds App.BaseUrl with the chosen
 * scheme. It then requests a token, stores it in the properties and App.TokenHelper, and
 * initialises App's clients and capabilities before leaving the page. Both buttons are disabled
 * while an attempt runs, and the password is cleared after every attempt.
 */
using Galbelio.Login.ApiImplementation;
using VALRIDOR.Utilities;
using Galbelio.Login.ApiModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public String UserName { get; set; }

        public LoginPage()
        {
            InitializeComponent();

            appIdField.Text = Application.Current.Properties.FirstOrDefault(f => f.Key == "ApplicationUrl").Value?.ToString();
            usernameField.Text = Application.Current.Properties.FirstOrDefault(f => f.Key == "LoginUserName").Value?.ToString();

            bool secureConnection;
            // TryParse fails when the key is missing (null value) or holds unparsable text, so the
            // switch then defaults to on.
            if (!bool.TryParse(Application.Current.Properties.FirstOrDefault(f => f.Key == "SecureConnection").Value?.ToString(), out secureConnection)) secureConnection = true;

            secureSwitch.IsToggled = secureConnection;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Every failure in the try block ends in the catch alert, so the async void handler shows
        /// a message instead of throwing.
        /// </summary>
        public async void OnEnterButton(object sender, EventArgs e)
        {
            enterButton.IsEnabled = false;
            homeButton.IsEnabled = false;

            try
            {
                if (String.IsNullOrWhiteSpace(appIdField.Text))
                {
                    await DisplayAlert("Login", "You must specify an Application Id.", "OK");
                }
                else if (String.IsNullOrWhiteSpace(usernameField.Text))
                {
                    await DisplayAlert("Login", "You must specify a User Name.", "OK");
                }
                else if (String.IsNullOrWhiteSpace(passwordField.Text))
                {
                    await DisplayAlert("Login", "You must specify a Password.", "OK");
                }
                else
                {
                    Application.Current.Properties["ApplicationUrl"] = appIdField.Text.Trim();
                    Application.Current.Properties["LoginUserName"] = usernameField.Text.Trim();
                    // Saved as "True" or "False" text, which the constructor parses back.
                    Application.Current.Properties["SecureConnection"] = secureSwitch.IsToggled.ToString();

                    string httpString = secureSwitch.IsToggled ? "https://" : "http://";

                    if (appIdField.Text.Trim().StartsWith("https://"))
                        App.BaseUrl = appIdField.Text.Trim().Replace("https://", httpString) ?? "";
                    else if (appIdField.Text.Trim().StartsWith("http://"))
                        App.BaseUrl = appIdField.Text.Trim().Replace("http://", httpString) ?? "";
                    else
                        App.BaseUrl = httpString + appIdField.Text.Trim();

                    // If the address contains either marker, the LocalLoginUrl template is used
                    // instead of LoginUrl.
                    bool isLocal = App.BaseUrl.ToLower().Contains("localhost") || App.BaseUrl.ToLower().Contains("10.0.2.2");

                    // The %%BASEURL%% placeholder in the chosen template is replaced with the
                    // built base address.
                    TokenResponseModel response = await new TokenClient(App.HttpClient, (isLocal ? App.LocalLoginUrl : App.LoginUrl).Replace("%%BASEURL%%", App.BaseUrl) ?? "").GetTokenAsync(usernameField.Text.Trim(), passwordField.Text.Trim());
                    Application.Current.Properties["Token"] = response.ToXmlString();
                    UserName = response.UserName;
                    App.TokenHelper.sessionToken = response;

                    App.InitClients(response.AccessToken);

                    // The values set above are written to storage only after a token was obtained.
                    await Application.Current.SavePropertiesAsync();
                    App.InitCapabilities();
                    await Navigation.PopAsync();
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Log in.", "User Name, Password or Application Id is invalid, or error occured, cannot log in.", "OK");
            }
            finally
            {
                // Runs on every path, including failed validation, so a password is never left in
                // the field.
                passwordField.Text = "";
                enterButton.IsEnabled = true;
                homeButton.IsEnabled = true;
            }
        }

        public void OnHomeButton(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
