/*
 * Receives goods against a document on a Xamarin.Forms page, one product at a time. Each scan
 * walks the user through awaitable child pages in a fixed order: bay location, container, product
 * barcode, then quantities or serial numbers. The container is moved to the bay. A product line is
 * found or added on the document, and stock is then filled into the container on the server. The
 * chosen bay persists in Application.Current.Properties across sessions. A TaskCompletionSource
 * lets the page that opened this one await its closing through PageClosedTask.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MobileScanner.Models.GoodsReceipt;
using MobileScanner.Views.GoodsReceipt;
using MobileScanner.Views.Shared;
using GardaRen.ApiModels.Wms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsReceipt
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoodsReceiptDoScanning : ContentPage
    {
        /// <summary>
        /// Page state, used as the binding context; it holds the document, the current bay, the
        /// un-notified prompt setting and the list of completed scans.
        /// </summary>
        private GoodsReceiptDoScanningModel Model { get; set; }
              
        public GoodsReceiptDoScanning(GardaRen.ApiModels.Wms.Document document)
        {
            // The TaskCompletionSource is created here, before any caller can read PageClosedTask,
            // so the task exists as soon as the page is constructed.
            InitializeComponent();

            // We need to handle when the modal pops, and when the 
            // navigation pops, so we create this TaskCompletionSource.
            tcs = new TaskCompletionSource<bool>();

            // Check for SCAN TO LOCATION:
            Model = new GoodsReceiptDoScanningModel(document);

            // The scan list starts empty for each page instance and is never saved; only the bay
            // survives a restart.
            Model.Scans = new ObservableCollection<ProductScan>();

            BindingContext = Model;

            // Restores the bay saved by GetScanBay; with no saved key the bay is empty, which
            // makes the first DoProductScan ask for a bay before the container.
            Model.ScanToBayLocation = Application.Current.Properties.ContainsKey("ScanToBayLocation") ? Application.Current.Properties["ScanToBayLocation"].ToString() : "";
        }

        /// <summary>
        /// Callers await this to learn when the page was closed; PopAwaitableAsync supplies the
        /// bool result.
        /// </summary>
        public Task<bool> PageClosedTask => tcs.Task;

        // For the _tcs
        private TaskCompletionSource<bool> tcs { get; set; }

        public async Task PopAwaitableAsync(bool result)
        {
            await Navigation.PopAsync();
            // The result is set only after the pop finishes, so awaiting callers resume with this
            // page already gone; a second call would throw, since a TaskCompletionSource result
            // can be set only once.
            tcs.SetResult(result);
        }

        private async void OnClose(object sender, EventArgs e)
        {
            await PopAwaitableAsync( true );
        }

        /// <summary>
        /// Being async void, this handler is the last place DoProductScan exceptions can be caught,
        /// so they are turned into an alert here instead of escaping.
        /// </summary>
        private async void OnScanClicked(object sender, EventArgs e)
        {
            try
            {
                await DoProductScan();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Error scanning the product: " + ex.Message + " " + ex.InnerException?.Message, "OK");
            }
        }

        private async void OnBayScanClicked(object sender, EventArgs e)
        {
            // GetScanBay reports its own failures by alert, so its bool result is not needed here.
            await GetScanBay();
        }

        private async void OnBayClearClicked(object sender, EventArgs e)
        {
            try
            {
                // Clearing both the model and the saved property means the next product scan
                // prompts for a new bay.
                Model.ScanToBayLocation = "";
                Application.Current.Properties["ScanToBayLocation"] = "";
                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("ERROR", "Error clearing the scan bay:" + Environment.NewLine + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Returns true only when a scanned bay exists on the server and has been stored in the
        /// model and in saved properties; a cancelled scan, an unknown location or any exception
        /// gives false after an alert.
        /// </summary>
        private async Task<bool> GetScanBay()
        {
            try
            {
                // Get a bay:
                var location = new GetScanAwaitableModal("Scan Bay Location:", "");

                await Navigation.PushAsync(location);

                // PageClosedTask of the scan page yields false when no barcode was taken, and the
                // method stops there.
                if (! await location.PageClosedTask)
                {
                    await DisplayAlert("No Bay Location", "No Bay Location was scanned.", "OK");
                    return false;
                }

                // The barcode is normalised before the existence check, for example " a-01 "
                // becomes "A-01", so the checked value matches the one stored below.
                string locationBarcode = location.Scan.Trim().ToUpper();
                var exists = await App.LocationClient.Exists(locationBarcode);

                if (!exists)
                {
                    await DisplayAlert("Invalid Location.", location.Scan.ToUpper() + " is not a valid location.", "OK");
                    return false;
                }

                Model.ScanToBayLocation = location.Scan.Trim().ToUpper();

                Application.Current.Properties["ScanToBayLocation"] = Model.ScanToBayLocation;
                await Application.Current.SavePropertiesAsync();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                await DisplayAlert("Error", "Error setting the scan bay:" + Environment.NewLine + ex.Message, "OK");
                return false;
            }
        }
        
        private async void OnMenuClick(object sender, EventArgs e)
        {
        }

        public async Task DoProductScan()
        {
            var newProduct = new ProductScan();

            // A bay is required before any container is scanned; if none can be set the whole
            // product scan ends without changes.
            if (string.IsNullOrWhiteSpace(Model.ScanToBayLocation))
            {
                bool ok = await GetScanBay();
                if (!ok)
                {
                    return;
                }

            }

            // Each step below pushes a scan page and awaits its PageClosedTask; a false result
            // ends the scan with nothing recorded.
            var cont = new GetScanAwaitableModal("Scan CONTAINER ID", "" );

            await Navigation.PushAsync(cont);

            if (!await cont.PageClosedTask)
            {
                await DisplayAlert("No scan.", "Did not get a scan.", "OK");
                return;
            }


            // ******* SCAN CONTAINER ****

            Container container = null; 

            // A failure while loading leaves container null, and the null check below reports it
            // as not found. A failure while moving a loaded container to the bay ends the scan.
            try
            {
                // Create of load the container:
                container = await App.ContainerClient.LoadOrCreateAsync(cont.Scan, false);

                // Mope from other location (if specified):
                if ( !string.IsNullOrEmpty(Model.ScanToBayLocation) )
                {
                    // Moves the container to the current bay, then loads it again so that the
                    // Location read below comes from the reload rather than the copy loaded before
                    // the move.
                    await App.ContainerClient.LocateWithBarcode(container.Barcode, Model.ScanToBayLocation);
                    container = await App.ContainerClient.LoadOrCreateAsync(cont.Scan, false);
                }
            }
            catch (Exception ex)
            {
                if (container != null)
                {
                    await DisplayAlert("Error", "Error moving container " + container.Barcode + " to " + Model.ScanToBayLocation + ": " + ex.Message + " " + ex.InnerException?.Message, "OK");
                    return;
                }
            }

            if (container == null)
            {
                await DisplayAlert("No container...", "No container found for barcode " + cont.Scan, "OK");
                return;
            }

            newProduct.ContainerData = container;
            newProduct.Container = container.Barcode;
            // A container with no location shows "(Not Located)" in the list and in the next
            // prompt.
            newProduct.Location = container.Location?.FullLocationString ?? "(Not Located)";


            // ******* SCAN PRODUCT ****
            var prod = new GetScanAwaitableModal(newProduct.Container +  Environment.NewLine + newProduct.Location  + Environment.NewLine + "Scan PRODUCT BARCODE", "" );

            // The product prompt shows the container barcode and location on separate lines, so
            // the user can confirm which container is being filled.
            await Navigation.PushAsync(prod);

            if (!await prod.PageClosedTask)
            {
                await DisplayAlert("No scan.", "Did not get a scan.", "OK");
                return;
            }

            // Products are looked up within the document's company by the trimmed, upper-cased
            // barcode; when several match, the first is used.
            var products = await App.ProductClient.FindAsync(Model.Company.Id, prod.Scan.Trim().ToUpper());

            if (products.Count() == 0)
            {
                await DisplayAlert("No product...", "No product found for barcode " + prod.Scan, "OK");
                return;
            }

            newProduct.ProductData = products.First();
            newProduct.ProductBarcodeScanned = prod.Scan;
            newProduct.Sku = newProduct.ProductData.SKU;
            newProduct.Description = newProduct.ProductData.Description;

            // The items page is given the product and barcode before it is shown; on close its
            // model holds the quantity scanned, pack quantity, batch info and any serial numbers.
            var items = new GoodsReceiptDoScanningGetItems();

            items.Model.Product = newProduct.ProductData;
            items.Model.BarcodeScanned = prod.Scan.Trim();


            await Navigation.PushAsync(items);

            if (!await items.PageClosedTask)
            {
                await DisplayAlert("No stock items...", "Did not create any stock items.", "OK");
                return;
            }

            newProduct.QtyBooked = items.Model.QtyScanned.ToString();
            newProduct.PackQty = items.Model.PackQty.ToString();
            // Total is quantity times pack size, with a pack size of zero counted as one: 3 packs
            // of 12 give "36", while 3 with PackQty 0 give "3".
            newProduct.Total = (items.Model.QtyScanned * (items.Model.PackQty == 0 ? 1 : items.Model.PackQty)).ToString();


            // At this point items will have the serial numbers if serial 
            // numbering, or the PackQty & NumberOfCarton's if using
            // individual packs.

            // We should have the serails already processed. 

            try
            {
                

                // Fetch the document product line - or create it if unknown:
                var dpl = Model.Document.ProductLines.FirstOrDefault(f => f.Product.Id == newProduct.ProductData.Id && f.PackQty == items.Model.PackQty);

                if (dpl == null)
                {
                    // After the user picks "Continue & don't ask again", further un-notified
                    // products on this page skip the prompt and are added straight away.
                    if (!Model.IgnoreUnNotifiedProduct)
                    {
                        // The chosen button text is returned; any answer other than "Go Back"
                        // carries on to add the line.
                        string addornot = await DisplayActionSheet(
                            "Un-Notified Product." + Environment.NewLine +  "This product is not notified on the Goods Receipt document. Continue?", 
                            null, 
                            null, 
                            "Continue", 
                            "Go Back", 
                            "Continue & don't ask again" 
                            );

                        if (addornot == "Go Back")
                        {
                            return;
                        }
                        
                        if ( addornot == "Continue & don't ask again")
                        {
                            Model.IgnoreUnNotifiedProduct = true;
                        }
                    }
                    // The added line requests and allocates nothing, which keeps it apart from
                    // lines that were notified on the document.
                    Model.Document.ProductLines.Add(
                        new DocumentProductLine()
                        {
                            DocumentId = Model.Document.Id,
                            Id = Guid.Empty,
                            InnerItemProduct = null,
                            SplitPacks = false,
                            PackQty = items.Model.PackQty,
                            Product = newProduct.ProductData,
                            ProductType = EProductType.Carton,
                            QtyAllocated = 0,
                            QtyRequested = 0,
                            Ref1 = "",
                            Ref10 = "",
                            Ref2 = "",
                            Ref3 = "",
                            Ref4 = "",
                            Ref5 = "",
                            Ref6 = "",
                            Ref7 = "",
                            Ref8 = "",
                            Ref9 = "",
                            Status = EDocumentStatus.NoStatus
                        });
                    // The document is saved and replaced by the returned copy, then the line is
                    // looked up again there, so dpl.Id used for the stock below comes from the
                    // saved document rather than the Guid.Empty placeholder.
                    Model.Document = await App.DocumentClient.SaveAsync(Model.Document);
                    dpl = Model.Document.ProductLines.FirstOrDefault(f => f.Product.Id == newProduct.ProductData.Id && f.PackQty == items.Model.PackQty);
                }

                // So, now for the actual receipt.  Serialised:
                if (items.Model.SerialNumbers.Count > 0)
                {
                    // Add all the unit's seperately, passing the Id od the new Product Line as the last parameter:
                    List<StockItem> units = items.Model.SerialNumbers.Select(s => new StockItem()
                    {
                        BatchInfo1 = "",
                        BatchInfo2 = "",
                        ContainerId = newProduct.ContainerData.Id,
                        DateExpires = null,
                        DateManufactured = null,
                        DateReveived = DateTime.Now,
                        DocumentProductLineId = dpl.Id,
                        Id = Guid.Empty,
                        InnerQtyPerOuter = 0,
                        InnersHandled = false,
                        ProductId = newProduct.ProductData.Id,
                        Ref1 = "",
                        Ref10 = "",
                        Ref2 = "",
                        Ref3 = "",
                        Ref4 = "",
                        Ref5 = "",
                        Ref6 = "",
                        Ref7 = "",
                        Ref8 = "",
                        Ref9 = "",
                        SerialNumber1 = s,
                        SerialNumber2 = "",
                        Type = EProductType.Carton

                    }).ToList();

                    // One StockItem per serial number is sent, each linked to the container and
                    // the product line, so 5 serials give 5 units in one fill call.
                    await App.ContainerClient.FillAsync(newProduct.ContainerData.Id, units, dpl.Id);
                }
                else
                {
                    // If pack Qty > 0, we need to create some stock outers:
                    if (items.Model.PackQty > 0)
                    {
                        // Create some outers:
                        List<Guid> outerIds = new List<Guid>();

                        // One stock outer is saved per pack scanned, each holding PackQty; all
                        // outers are created first and only then filled into the container.
                        for (int i = 0; i < items.Model.QtyScanned; i++)
                        {
                            outerIds.Add((await App.StockOuterClient.SaveAsync(
                                new StockOuter()
                                {
                                    Auditing = null,
                                    Barcode = null,
                                    Id = Guid.Empty,
                                    MixedProduct = false,
                                    OriginalQty = items.Model.PackQty,
                                    Product = newProduct.ProductData
                                })).Id );
                        }

                        foreach (var id in outerIds)
                        {
                            // Each outer is filled with its full pack quantity, so 3 packs of 12
                            // give three fill calls of 12 each, all against the same product line.
                            await App.ContainerClient.FillAsync(
                                    newProduct.ContainerData.Id,
                                    id,
                                    newProduct.ProductData.Id,
                                    dpl.Id,
                                    items.Model.PackQty,
                                    items.Model.BatchInfo1,
                                    items.Model.BatchInfo2,
                                    null, null);
                        }
                    }
                    else
                    {
                        // Only Qty Scanned supplied:
                        await App.ContainerClient.FillAsync(
                                newProduct.ContainerData.Id,
                                null,
                                newProduct.ProductData.Id,
                                dpl.Id,
                                items.Model.QtyScanned,
                                items.Model.BatchInfo1,
                                items.Model.BatchInfo2,
                                null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the document save or the stock calls ends here; the scan is not
                // added to the list, and the user is asked to repeat it.
                await DisplayAlert("Error sending data.", "There was an error sending this produt data to the server: " +  ex.Message + " " + ex.InnerException?.Message, "OK");
                await DisplayAlert("Try again.",  "Please try the last product scan again.", "OK");

                return;
            }

            // Reached only when every step succeeded; inserting at index 0 keeps the newest scan
            // at the top of the bound list.
            Model.Scans.Insert(0, newProduct );
        }
    }

}
