/*
 * Shows a goods-dispatch document and its product lines, lets the user open a line for scanning,
 * and lets them mark the document READY or DISPATCHED once every line is fully packed. The page
 * builds its model from a document id and reloads it whenever it appears. After a scanning page
 * closes, it reloads again so the packed quantities shown are current. Callers can await
 * PageClosedTask, which completes with true when the page is left through Close, a status change
 * or the back button.
 */
using System;
using System.Linq;
using GardaRen.ApiModels.Wms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsDispatch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsDispatchDocument : ContentPage
    {
        public Models.GoodsDispatch.GoodsDispatchDocumentModel Model { get; set; }

        /// <summary>
        /// A caller can push this page and await this task to learn when it has closed, as
        /// OnOpenButton does with the scanning page.
        /// </summary>
        public System.Threading.Tasks.Task<bool> PageClosedTask { get { return Tcs.Task; } }
        System.Threading.Tasks.TaskCompletionSource<bool> Tcs { get; set; }
        /// <summary>
        /// The result is set before popping so the awaiting caller resumes with it. OnDisappearing
        /// uses TrySetResult, so the disappearance that follows this pop leaves the result already
        /// set here unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task PopAwaitableAsync(bool result)
        {
            Tcs.SetResult(result);
            await Navigation.PopAsync();
        }

        public GoodsDispatchDocument(Guid id)
        {
            InitializeComponent();
            // Each page instance gets its own completion source, so its closed task completes at
            // most once.
            Tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();

            Model = new Models.GoodsDispatch.GoodsDispatchDocumentModel(id);
            BindingContext = Model;
        }

        /// <summary>
        /// Leaving by the back button pops the page without PopAwaitableAsync, so the caller is
        /// told here; a page pushed on top leaves this one on the stack and open.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (!Navigation.NavigationStack.Contains(this))
                Tcs.TrySetResult(true);
        }

        /// <summary>
        /// Runs on first display and again whenever the page is shown after a page above it is
        /// popped, reloading by the id of the current model.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (Model != null)
            {
                try
                {
                    await LoadDocument(Model.Document.Id);

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    await DisplayAlert("ERROR", ex.Message, "OK");
                }
            }
        }
        private async void OnMenuClick(object sender, EventArgs e)
        {
            try
            {
                // The returned string is the text of the tapped button, so the case labels below
                // must match these labels exactly.
                string doAction = await DisplayActionSheet("Actions", "Cancel", null, "Mark as READY", "Mark as DISPATCHED");
                switch (doAction)
                {
                    case "Mark as READY":
                        // Both status changes are gated by CanComplete, so a document with any
                        // line whose allocated and packed quantities differ cannot be completed
                        // from here.
                        if (CanComplete())
                        {
                            if (await DisplayActionSheet("Complete Document as READY?", null, null, "Yes", "No") == "Yes")
                            {
                                // The page is popped only after the status call returns; if the
                                // call throws, the catch shows the error and the page stays open.
                                await App.DocumentClient.ChangeDocumentStatus(Model.Document.Id, EDocumentStatus.Ready, true);
                                await PopAwaitableAsync(true);
                            }
                        }
                        else
                        {
                            await DisplayAlert("Cannot confirm", "The document is not fully picked.", "OK");
                        }
                        break;
                    case "Mark as DISPATCHED":
                        if (CanComplete())
                        {
                            if (await DisplayActionSheet("Complete Document as DISPATCHED", null, null, "Yes", "No") == "Yes")
                            {
                                await App.DocumentClient.ChangeDocumentStatus(Model.Document.Id, EDocumentStatus.Despatched, true);
                                await PopAwaitableAsync(true);
                            }

                        }
                        else
                        {
                            await DisplayAlert("Cannot confirm", "The document is not fully picked.", "OK");
                        }

                        break;


                    case "Cancel":
                        break;
                }
            }
            catch (Exception ex)
            {
                // When there is no inner exception, the null-conditional yields null, which
                // concatenates as an empty string.
                await DisplayAlert("ERROR", ex.Message + Environment.NewLine + ex.InnerException?.Message, "OK");

            }
        }

        public async System.Threading.Tasks.Task LoadDocument(Guid id)
        {
            try
            {
                documentProductList.IsRefreshing = true;
                // The model constructor runs on a worker thread while the list shows its refresh
                // indicator, and the new model replaces Model before the list is bound.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    return Model = new Models.GoodsDispatch.GoodsDispatchDocumentModel(id);
                });

                // The list is bound directly to the reloaded lines, not through the page's binding
                // context.
                documentProductList.ItemsSource = Model.Document.ProductLines;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                await DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // Clears the refresh indicator whether the load succeeded or failed.
                documentProductList.IsRefreshing = false;
            }

        }

        async void OnClose(object sender, EventArgs e)
        {
            await PopAwaitableAsync(true);

        }
        private async void OnOpenButton(object sender, EventArgs e)
        {
            // The tapped button's CommandParameter carries the id of the line to scan.
            Guid id = (Guid)((Button)sender).CommandParameter;
            try
            {
                var doc = new GoodsDispatchDoScanning(Model.Document, id, Model.Company);

                await Navigation.PushAsync(doc);
                // Waits until the scanning page closes, then reloads so the packed quantities
                // reflect the scans.
                await doc.PageClosedTask;
                await LoadDocument(Model.Document.Id);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error loading goods dispatch document: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        /// <summary>
        /// For example, lines with allocated/packed quantities of 5/5 and 3/2 give false. An empty
        /// ProductLines gives true, because the loop never runs.
        /// </summary>
        bool CanComplete()
        {
            foreach (var product in Model.Document.ProductLines)
            {
                if (product.QtyAllocated != product.QtyPacked)
                {
                    return false;
                }

            }
            return true;
        }
    }
}
