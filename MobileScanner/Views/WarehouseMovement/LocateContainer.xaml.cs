/*
 * Walks the user through moving a container to a location: it collects a container scan, then a
 * location scan, from scan pages, checks both with the container and location clients, and records
 * the move. DoScan drives the whole sequence, and the locate-another button starts it again.
 * Progress and outcome are shown through the bound model's Message and Busy properties. Any step
 * that fails or is declined stops the sequence with a message, and the later steps do not run.
 */
using MobileScanner.Models.WarehouseMovement;
using MobileScanner.Views.Shared;
using GardaRen.ApiModels.Wms;

using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MobileScanner.Views.WarehouseMovement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocateContainer : ContentPage
    {

        /// <summary>
        /// Set as the binding context, so DoScan's writes to it show up in the UI.
        /// </summary>
        private LocateContainerModel _model = new LocateContainerModel();


        public LocateContainer()
        {
            InitializeComponent();

            BindingContext = _model;

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void OnLocateAnother(object sender, EventArgs e)
        {
            await DoScan();
        }

        private async void OnClose(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }



        /// <summary>
        /// Each failure path ends by setting Message on the model rather than throwing to the
        /// caller.
        /// </summary>
        public async Task DoScan()
        {

            try
            {

                {

                    var cont = new GetScanAwaitableModal("Scan CONTAINER ID", "");

                    await Navigation.PushAsync(cont);

                    // A false result means the scan page closed without a scan, so the container
                    // is stored only after a true result.
                    var success = await cont.PageClosedTask;

                    if (!success)
                    {
                        await DisplayAlert("No scan.", "Did not get a scan.", "OK");
                        _model.Message = "Did not get a container scan.";
                        return;
                    }

                    // Normalizes the scan, so " ab12 " becomes "AB12" before the lookups and the
                    // locate call use it.
                    _model.Container = cont.Scan.Trim().ToUpper();
                }



                {

                    var loc = new GetScanAwaitableModal("Scan LOCATION", "");
                    await Navigation.PushAsync(loc);

                    var success = await loc.PageClosedTask;

                    if (!success)
                    {
                        await DisplayAlert("No scan.", "Did not get a scan.", "OK");
                        _model.Message = "Did not get a location scan.";
                        return;
                    }

                    _model.Location = loc.Scan.Trim().ToUpper();
                }


                try
                {

                    _model.Busy = true;

                    LocateAnotherButton.IsEnabled = false;
                    CloseButton.IsEnabled = false;

                    _model.Message = "Working ...";

                    // All three lookups start before any is awaited, so they run together; each is
                    // then awaited in its own try, which maps its failure to a specific message.
                    var containerTask = App.ContainerClient.LoadAsync(_model.Container, false);
                    var locationExistsTask = App.LocationClient.Exists(_model.Location);
                    var locationEmptyTask = App.LocationClient.IsLocationEmpty(_model.Location);
                    try
                    {
                        await containerTask;
                    }
                    catch (Exception)
                    {
                        _model.Message = "Container barcode is not valid!";
                        return;
                    }

                    try
                    {
                        // A false result is turned into an exception so that it reaches the same
                        // catch, and message, as a lookup that throws.
                        if (!await locationExistsTask)
                            throw new Exception("Location in valid.");
                    }
                    catch (Exception)
                    {
                        _model.Message = "Location is not valid!";
                        return;
                    }

                    //see if we have something in the location
                    if (!await locationEmptyTask)
                    {
                        // The sequence goes on with a non-empty location only if the user answers
                        // Yes.
                        var proceed = await DisplayAlert("Location not empty", "Location is not empty - continue?", "Yes", "No");

                        if (!proceed)
                        {
                            _model.Message = "Location not empty - aborted.";
                            return;
                        }
                    }


                    await App.ContainerClient.LocateWithBarcode(_model.Container, _model.Location);


                    _model.Message = "Container located.";
                }
                catch (Exception e)
                {
                    _model.Message = "Error locating the container: " + e.Message;
                }
                finally
                {
                    // Runs on every exit from the inner try, including the early returns, so the
                    // buttons are re-enabled after each attempt.
                    _model.Busy = false;

                    LocateAnotherButton.IsEnabled = true;
                    CloseButton.IsEnabled = true;
                }




            }
            catch (Exception e)
            {
                // Catches failures outside the inner try, such as pushing a scan page or showing
                // an alert.
                await DisplayAlert("ERROR", "Error locating: " + e.Message, "OK");
                _model.Message = "Did not locate!";
            }
        }
    }
}
