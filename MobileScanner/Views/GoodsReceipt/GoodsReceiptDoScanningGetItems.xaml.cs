/*
 * Collects a received quantity, an optional pack quantity and any scanned serial numbers for one
 * goods-receipt item, storing them in a bound model. Callers push the page and await
 * PageClosedTask, which resolves true on submit and false on cancel or on a back press with
 * nothing entered. Serial numbers are gathered by repeatedly pushing a scan modal until it closes
 * negatively or returns a blank scan, and once any exist the quantity entry is locked.
 * ReadTextEntry parses both entries and closes the page only when the quantity is at least one.
 */
using MobileScanner.Models.GoodsReceipt;
using MobileScanner.Views.Shared;

using GardaRen.ApiModels.Wms;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileScanner.Views.GoodsReceipt
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class GoodsReceiptDoScanningGetItems : ContentPage
  {
    public GoodsReceiptDoScanningGetItemsModel Model { get; set; }
    /// <summary>
    /// SetResult throws if the task is already resolved, so only one exit path may run for each
    /// page instance.
    /// </summary>
    public Task<bool> PageClosedTask { get { return tcs.Task; } }
    private TaskCompletionSource<bool> tcs { get; set; }

    public async Task PopAwaitableAsync(bool result)
    {
      // Resolve Task
      await Navigation.PopAsync();
      // The pop is awaited before resolving, so the caller resumes only after this page has left
      // the navigation stack.
      tcs.SetResult(result);
    }

    public GoodsReceiptDoScanningGetItems()
    {
      InitializeComponent();

      tcs = new TaskCompletionSource<bool>();

      Model = new GoodsReceiptDoScanningGetItemsModel();
      Model.SerialNumbers = new List<string>();
      BindingContext = Model;

      // if we don't have the ECapabilities.useWarehouseProductPacks we don't want to type in a figure unnessecarily.
      if (App.WmsCapabilities.All(cap => cap.Name != ECapabilities.useWarehouseProductPacks.ToString()))
      {
        // Preset to "0" so that parsing the pack entry in ReadTextEntry succeeds without any
        // input.
        this.PackQtyEntry.Text = "0";
        this.PackQtyEntry.IsEnabled = false;
      }
    }

    protected override bool OnBackButtonPressed()
    {
      // Once anything is entered, returning true swallows the hardware back press so the data is
      // not dropped silently, and the user must use Cancel, which confirms the discard.
      if (Model.QtyScanned > 0 || Model.PackQty > 0 || Model.SerialNumbers.Count > 0)
      {
        return true;
      }
      else
      {
        // Resolved here because the default back navigation does not go through PopAwaitableAsync.
        tcs.SetResult(false);
        return base.OnBackButtonPressed();
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      if (Model.SerialNumbers.Count > 0)
      {
        // we can't edit the qty if serial numbers have been scanned
        this.QtyEntry.IsEnabled = false;
      }
      else
      {
        this.QtyEntry.Focus();
        // If we are dealing with outer qty's, we'll prefill with the no in each outer barcode.
        if (string.Equals(Model.Product?.ScanningData?.FirstOrDefault()?.OuterBarcode ?? "", Model.BarcodeScanned, StringComparison.CurrentCultureIgnoreCase))
          this.QtyEntry.Text = Model.Product?.ScanningData?.FirstOrDefault()?.OuterBarcodeProductQty.ToString() ?? "";
      }
    }

    private async void OnScanSerialNumbers(object Sender, EventArgs e)
    {

      var getScan = new GetScanAwaitableModal("Scan product serial number.", "");

      await Navigation.PushAsync(getScan);

      while (true)
      {
        // Each pass awaits the modal that was last pushed, and a false result ends the loop.
        if (!await getScan.PageClosedTask) break;

        string lastScan = getScan.Scan.Trim();
        int lastCount = 0;

        if (lastScan == "") break;
        // we have two different possiblities. 
        // 1. We scan a compound barcode with more than 1 serial number. We handle the multi-serial numbers and then display that.
        // 2. We have a single serial number which we display on the next screen without special formatting.
        foreach (string scan in lastScan.Split('&', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
          // Parts are uppercased before the uniqueness check, so "ab1" and "AB1" clash. For
          // example, "A1&B2&A1" with neither serial known adds two, raises one alert and gives
          // lastCount 2.
          if (!Model.AddSerialNumberAndCheckUnique(scan.ToUpper()))
            await DisplayAlert("Alert", $"Serial number {scan.ToUpper()} already scanned!", "OK");
          else lastCount += 1;
        }

        // The next modal shows the previous scan with '&' turned into line breaks, and the count
        // prefix appears only when more than one new serial was added.
        getScan = new GetScanAwaitableModal("Scan product serial number.", $"Last scanned: {(lastCount > 1? $"{lastCount} from compound barcode:\n":"")}{ lastScan.Replace("&", "\n") }");

        await Navigation.PushAsync(getScan);
      }
    }

    private async void OnCancel(object sender, EventArgs e)
    {
      var discard = await DisplayAlert("Discard data?", "You have scanned products or entered a qty, are you sure you want to cancel and discard this data?", "YES", "NO");
      if (discard)
      {
        // Cleared so the model holds no scanned quantity or serials when the caller receives
        // false.
        Model.QtyScanned = 0;
        Model.SerialNumbers.Clear();
        await PopAwaitableAsync(false);
      }
    }

    private async void ReadTextEntry()
    {
      int result;
      // Null text becomes "", which fails to parse, so an empty entry counts as invalid.
      if(Int32.TryParse(QtyEntry.Text?.Trim()??"", out result))
      {
        Model.QtyScanned = result;
      }
      else
      {
        await DisplayAlert("Alert", $"Could not get a number from the value \"{QtyEntry.Text?.Trim()}\".", "OK");
        QtyEntry.Text = "";
        QtyEntry.Focus();
        // Returning leaves the page open for correction, and the pack entry is parsed only after
        // the quantity succeeds.
        return;
      }

      if(Int32.TryParse(PackQtyEntry.Text?.Trim() ?? "", out result))
      {
        Model.PackQty = result;
      }
      else
      {
        await DisplayAlert("Alert", $"Could not get a number from the value \"{PackQtyEntry.Text?.Trim()}\".", "OK");
        PackQtyEntry.Text = "";
        PackQtyEntry.Focus();
        return;
      }

      // A quantity of zero or less keeps the page open, while a pack quantity of zero is accepted.
      if (Model.QtyScanned < 1)
      {
        await DisplayAlert("Alert", "You must scan at least 1 pack of any qty.", "OK");
      }
      else
      {
        await PopAwaitableAsync(true);
      }
    }

    private async void OnCompleted(object sender, EventArgs e)
    {
      // ReadTextEntry is async void, so this returns before its alerts or pop finish.
      ReadTextEntry();
    }

    private async void OnSubmit(object sender, EventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(QtyEntry.Text))
      {
        ReadTextEntry();
      }
      else
      {
        // A blank quantity skips parsing and closes with true, leaving QtyScanned at whatever the
        // model already holds.
        await PopAwaitableAsync(true);
      }
    }
  }
}
