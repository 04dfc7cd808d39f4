/*
 * Sets up the Xamarin.Forms application and keeps the static API clients and capability list that
 * the rest of the app reads. On start, if the stored token checks out, the base URL is rebuilt
 * from saved properties, each client is created with the one shared HttpClient and the access
 * token, and then the capabilities are fetched. InitClients must run after BaseUrl is set, because
 * every client URL is built from it. InitCapabilities needs CapabilitiesClient to exist already.
 * Properties are saved when the app goes to sleep.
 */
using Galbelio.MobileScanner.Utilities;
using GardaRen.ApiModels.System;
using Quartermaster.Wms.ApiImplementation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner
{
    public partial class App : Application
    {
        public static HttpClient HttpClient = new HttpClient();
        public static string BaseUrl = "";

        /// <summary>
        /// Local variants add a port to the host. %%BASEURL%% is replaced by BaseUrl, which
        /// includes the scheme.
        /// </summary>
        public static string LocalQuartermasterUrl = "%%BASEURL%%:45469/quartermasterwmsapi";
        public static string LocalLoginUrl = "%%BASEURL%%:45459";

        public static string QuartermasterUrl = "%%BASEURL%%/quartermasterwmsapi";
        public static string LoginUrl = "%%BASEURL%%/login";

        public static WmsCompanyClient CompanyClient;
        public static DocumentClient DocumentClient;
        public static ProductClient ProductClient;
        public static ContainerClient ContainerClient;
        public static LocationClient LocationClient;
        public static CapabilitiesClient CapabilitiesClient;
        public static StockOuterClient StockOuterClient;

        public static List<Capability> WmsCapabilities = new List<Capability>();

        public static TokenHelper TokenHelper;

        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new MainPage());
        }

        public static void InitClients(string accessToken)
        {
            var isLocalHost = BaseUrl.ToLower().Contains("localhost") || BaseUrl.ToLower().Contains("10.0.2.2");

            CompanyClient = new WmsCompanyClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
            DocumentClient = new DocumentClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
            ProductClient = new ProductClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
            ContainerClient = new ContainerClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
            LocationClient = new LocationClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
            CapabilitiesClient = new CapabilitiesClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
            StockOuterClient = new StockOuterClient(HttpClient, accessToken, (isLocalHost ? LocalQuartermasterUrl : QuartermasterUrl).Replace("%%BASEURL%%", BaseUrl));
        }

        public static void InitCapabilities()
        {
            try
            {
                // Blocks until the list arrives. If the call throws, the previous list (empty at
                // first) is kept.
                WmsCapabilities = Task.Run(() => CapabilitiesClient.List()).Result;
            }
            catch (System.Exception)
            {
            }
        }

        protected override void OnStart()
        {
            TokenHelper = new TokenHelper();
            // The properties below are read only after a token passes the check, so a fresh
            // install leaves BaseUrl empty and the clients null.
            if (Task.Run(() => TokenHelper.CheckToken()).Result)
            {
                var appUrl = Current.Properties["ApplicationUrl"];

                // The stored value must parse as "True" or "False", or bool.Parse throws.
                var portalprefix = bool.Parse(Current.Properties["SecureConnection"].ToString()) ? "https://" : "http://";

                BaseUrl = $"{portalprefix}{appUrl}";

                InitClients(Task.Run(() => TokenHelper.AccessToken()).Result);

                InitCapabilities();
            }
        }

        protected override void OnSleep()
        {
            // Started without waiting, so OnSleep returns before the save finishes.
            Task.Run(() => Current.SavePropertiesAsync());
        }

        protected override void OnResume()
        {
        }
    }
}
