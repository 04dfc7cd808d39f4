/*
 * Runs the warehouse screens end to end through Phone: goods receipt, dispatch packing, locating
 * containers, registering barcodes, camera scanning and the whole-number entry. Each test starts
 * its own phone and server, drives the screens with text commands and checks the screen text.
 * Several tests then confirm the result on the server through the API clients, using the server's
 * token.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GardaRen.ApiModels.Wms;
using MobileScanner.Views.Shared;
using Quartermaster.Wms.ApiImplementation;
using Xamarin.Forms;
using Xunit;

namespace MobileScanner.Tests
{
    /// <summary>The warehouse screens, driven through the same buttons and entries a user taps.</summary>
    [Collection("App")]
    public class ScreenTests
    {
        [Fact]
        public async Task GoodsReceiptBooksScansAndAddsUnnotifiedLine()
        {
            await using var phone = await Phone.StartAsync();
            phone.Do("tap Goods Receipt", "pick 1 1");
            phone.Shows("Document Id: 2", "PO-1002", "Document Id: 1", "PO-1001");
            // A location that does not exist is refused with a message, and the lower-case
            // "recv-bay1" is then accepted.
            phone.Do("tap Open#2", "tap Scan", "tap Select", "enter 1 NOPE");
            phone.Shows("NOPE is not a valid location.");
            // Clear removes the selected location from the screen.
            phone.Do("tap OK", "tap Select", "enter 1 recv-bay1", "tap Clear");
            Assert.DoesNotContain("RECV-BAY1", phone.Screen);

            // Scan To Bay asks for bay, container and product barcode in turn; an unknown product
            // barcode stops the flow with a message.
            phone.Do("tap Scan To Bay", "enter 1 recv-bay1", "enter 1 cont500", "enter 1 9999");
            phone.Shows("No product found for barcode 9999");
            phone.Do("tap OK", "tap Scan To Bay", "enter 1 CONT500", "enter 1 5000000000011");
            // After a product scan the quantity field starts at "0" and no field on the page is
            // disabled.
            Assert.Contains("[2] : \"0\"", phone.Screen.Replace("(disabled)", ""));
            Assert.DoesNotContain("(disabled)", phone.Screen);
            // A value that is not a number is refused with a message, and the scan page stays open
            // afterwards.
            phone.Do("type 1 2", "type 2 12x", "tap Submit");
            phone.Shows("Could not get a number from the value \"12x\".");
            phone.Do("tap OK");
            phone.Shows("== Scan Stock Items ==");
            // Worked numbers: 2 packs of 12 make 24 items, which the summary shows against the
            // container and the bay.
            phone.Do("type 1 2", "type 2 12", "type 3 LOT7", "tap Submit");
            phone.Shows("BEANS-400", "CONT500", "RECV-BAY1", "24");

            // A product that is not on the receipt is flagged as un-notified; Continue adds it as
            // a new line with 0 requested.
            phone.Do("tap Scan To Bay", "enter 1 CONT500", "enter 1 5000000000035", "type 1 3", "tap Submit");
            phone.Shows("Un-Notified Product.");
            phone.Do("tap Continue");
            phone.Shows("RICE-1KG");
            phone.Do("tap Close");
            // Matching starts at the first product line, so text higher up on the screen cannot
            // satisfy the patterns.
            var lines = phone.Screen.Substring(phone.Screen.IndexOf("BEANS-400"));
            Assert.Matches(@"BEANS-400\s+Baked beans 400g\s+Requested\s+24\s+PackQ\s+12\s+Qty\s+24", lines);
            Assert.Matches(@"RICE-1KG\s+Long grain rice 1kg\s+Requested\s+0\s+PackQ\s+0\s+Qty\s+3", lines);

            var container = await new ContainerClient(phone.Server.Http, phone.Server.Token, phone.Server.WmsUrl).LoadAsync("CONT500", true);
            Assert.Equal("RECV-BAY1", container.Location.FullLocationString);
            // 24 items of beans plus 3 of rice make 27 stock items in the container.
            Assert.Equal(27, container.Stock.Sum(s => s.Items.Count));
        }

        [Fact]
        public async Task GoodsReceiptOpenChecks()
        {
            await using var phone = await Phone.StartAsync();
            // Receipt numbers may be typed with a GR prefix in either case or as a bare number.
            // Documents 3 and 4 are refused, and an unknown number shows the server's 404.
            phone.Do("tap Goods Receipt", "enter 2 gr3");
            phone.Shows("Document ID 3 is not available for receipt.");
            phone.Do("tap OK", "enter 2 4");
            phone.Shows("Document ID 4 is not available for receipt.");
            phone.Do("tap OK", "enter 2 99");
            phone.Shows("Error loading goods receipt document:", "404: Not Found");
            phone.Do("tap OK", "enter 2 GR2");
            phone.Shows("== Goods Receipt Document ==", "PO-1002");
            phone.Do("tap Close", "enter 2 1");
            phone.Shows("PO-1001");

            // A bay saved by an earlier session that the warehouse no longer has: the container is not moved there.
            phone.Do("tap Close");
            // Application.Current is changed on the app's own loop. The saved bay does not exist,
            // so the move fails with a 404 and the user lands back on the scan page.
            phone.Handheld.Loop.Invoke(() => Application.Current.Properties["ScanToBayLocation"] = "RECV-BAY9");
            phone.Do("enter 2 1", "tap Scan", "tap Scan To Bay", "enter 1 CONT800");
            phone.Shows("Error moving container CONT800 to RECV-BAY9:", "404: Not Found");
            phone.Do("tap OK");
            phone.Shows("== Scan Products ==");
        }

        [Fact]
        public async Task ReceiptSerialNumbersAreUniqueAndCompoundCountsEach()
        {
            await using var phone = await Phone.StartAsync();
            // "sn7&sn8" adds two upper-cased serial numbers at once. SN8 is then refused as a
            // repeat, and after SN9 and a blank entry the count is 3.
            phone.Do("tap Goods Receipt", "enter 2 2", "tap Scan", "tap Scan To Bay", "enter 1 RECV-BAY2", "enter 1 CONT600", "enter 1 5000000000042",
                "tap Scan Serial Numbers", "enter 1 sn7&sn8");
            phone.Shows("2 from compound barcode:", "SN7", "SN8");
            phone.Do("enter 1 SN8");
            phone.Shows("Serial number SN8 already scanned!");
            phone.Do("tap OK", "enter 1 SN9", "enter 1");
            Assert.Matches(@"Qty Scanned By Serial No:\s+3", phone.Screen);
            phone.Do("tap Submit");
            phone.Shows("TORCH-LED", "CONT600");
            phone.Do("tap Close");
            // 3 serial numbers are received against 2 requested, so the received quantity is not
            // capped at the request.
            Assert.Matches(@"TORCH-LED\s+LED torch, serial numbered\s+Requested\s+2\s+PackQ\s+0\s+Qty\s+3", phone.Screen);
        }

        [Fact]
        public async Task GoodsDispatchPacksUntilFullThenReady()
        {
            await using var phone = await Phone.StartAsync();
            phone.Do("tap Goods Dispatch", "pick 1 1");
            phone.Shows("Document Id: 4", "Document Id: 5");
            // Mark as READY is refused while lines remain unpacked.
            phone.Do("tap Open", "tap [...]", "tap Mark as READY");
            phone.Shows("The document is not fully picked.");
            phone.Do("tap OK", "tap Scan#2", "enter 1 XYZ");
            phone.Shows("Barcode XYZ is not valid!");
            // One scan of the product barcode packs one item; the SKU typed in lower case packs
            // the second and fills the line.
            phone.Do("tap OK", "enter 1 5000000000042");
            Assert.Matches(@"Qty Packed:\s+1", phone.Screen);
            phone.Do("enter 1 torch-led");
            phone.Shows("Fully Packed");
            phone.Do("tap OK", "tap Scan#2");
            // The packing records show the user, the serial numbers and today's date.
            phone.Shows("alice", "SN1001", "SN1002", DateTime.Now.ToLongDateString());
            phone.Do("enter 1 5000000000042");
            phone.Shows("This line is fully picked.");

            phone.Do("tap OK");
            phone.Shows("Fully Packed");
            // The remaining line is packed by its outer barcode and then its product barcode.
            // After Yes, document 4 leaves the list and document 5 stays.
            phone.Do("tap OK", "tap Scan", "enter 1 15000000000018", "enter 1 5000000000011", "tap OK", "tap [...]", "tap Mark as READY", "tap Yes");
            phone.Shows("== Goods Dispatch Packing ==", "Document Id: 5");
            Assert.DoesNotContain("Document Id: 4", phone.Screen);
        }

        [Fact]
        public async Task GoodsDispatchProductWithoutBarcodeBlankScanAndBackButton()
        {
            await using var phone = await Phone.StartAsync();
            var products = new ProductClient(phone.Server.Http, phone.Server.Token, phone.Server.WmsUrl);
            var soup = (await products.FindAsync(Server.Acme, "SOUP-TOM")).Single();
            // With the product's barcode removed it is packed by SKU; a blank scan is refused with
            // an empty barcode in the message.
            soup.Barcode = null;
            await products.SaveAsync(soup);

            phone.Do("tap Goods Dispatch", "pick 1 1", "enter 2 gd5", "tap Scan", "enter 1 XYZ", "tap OK", "enter 1");
            phone.Shows("Barcode  is not valid!");
            phone.Do("tap OK", "enter 1 soup-tom");
            phone.Shows("Fully Packed");
            phone.Do("tap OK");
            phone.Shows("== Pack Dispatch ==");

            // The document is made Ready on the server outside the app. Going back refreshes the
            // list, which then leaves it out.
            await new DocumentClient(phone.Server.Http, phone.Server.Token, phone.Server.WmsUrl).ChangeDocumentStatus(new Guid("00000000-0000-0000-0000-000000000005"), EDocumentStatus.Ready, true);
            phone.Do("back");
            phone.Shows("== Goods Dispatch Packing ==", "Document Id: \"\"", "Document Id: 4");
            Assert.DoesNotContain("Document Id: 5", phone.Screen);
        }

        [Fact]
        public async Task GoodsDispatchOpenChecks()
        {
            await using var phone = await Phone.StartAsync();
            // Dispatch numbers take a GD prefix in either case; a receipt and an allocated
            // document are refused, and an unknown number shows the server's 404.
            phone.Do("tap Goods Dispatch", "enter 2 gd1");
            phone.Shows("Document ID 1 is not available for packing.");
            phone.Do("tap OK", "enter 2 6");
            phone.Shows("Document ID 6 is not available for packing.");
            phone.Do("tap OK", "enter 2 gd99");
            phone.Shows("There was a problem opening the document:", "404: Not Found");
            phone.Do("tap OK", "enter 2 GD5");
            phone.Shows("== Pack Dispatch ==", "SO-2002");
        }

        [Fact]
        public async Task LocateContainerChecksThenMoves()
        {
            await using var phone = await Phone.StartAsync();
            // The container barcode is checked only after the location has also been entered.
            phone.Do("tap Locate Container", "enter 1 NOPE", "enter 1 A-01-02");
            phone.Shows("Container barcode is not valid!");
            phone.Do("tap Locate Another", "enter 1 CONT002", "enter 1 Z-99");
            phone.Shows("Location is not valid!");
            phone.Do("tap Locate Another", "enter 1 CONT002", "enter 1 A-01-01");
            // An occupied location asks for confirmation: No aborts the move, and Yes (below)
            // moves the container anyway.
            phone.Shows("Location is not empty - continue?");
            phone.Do("tap No");
            phone.Shows("Location not empty - aborted.");
            phone.Do("tap Locate Another", "enter 1 cont002", "enter 1 a-01-02");
            phone.Shows("Container located.");

            var container = await new ContainerClient(phone.Server.Http, phone.Server.Token, phone.Server.WmsUrl).LoadAsync("CONT002", false);
            Assert.Equal("A-01-02", container.Location.FullLocationString);
            phone.Do("tap Locate Another", "enter 1 CONT002", "enter 1 A-01-01", "tap Yes");
            phone.Shows("Container located.");
        }

        [Fact]
        public async Task RegisterBarcodeSearchEditAndSave()
        {
            await using var phone = await Phone.StartAsync();
            phone.Do("tap Register Barcode", "pick 1 1", "type 2 tomato", "tap Search");
            Assert.DoesNotContain("BEANS-400", phone.Screen);
            phone.Do("tap Clear Search");
            phone.Shows("BEANS-400", "SOUP-TOM");
            phone.Do("tap Register Barcode#4");
            phone.Shows("SOUP-TOM");
            phone.Do("type 1 5000000000777", "type 2 OUT-SOUP", "type 3 12x");
            phone.Shows("[3] : \"0\"");
            phone.Do("type 3 6", "tap Save & Close", "tap Register Barcode#4");
            phone.Shows("\"5000000000777\"", "\"OUT-SOUP\"", "[3] : \"6\"");
            phone.Do("tap Close");
            phone.Shows("Close without saving changes?");
            phone.Do("tap Close without saving");
            phone.Shows("== Product List ==");

            var soup = (await new ProductClient(phone.Server.Http, phone.Server.Token, phone.Server.WmsUrl).FindAsync(Server.Acme, "OUT-SOUP")).Single();
            Assert.Equal("5000000000777", soup.Barcode);
            Assert.Equal(6, soup.ScanningData.Single().OuterBarcodeProductQty);
        }

        [Fact]
        public async Task ScanPageTypedOrCamera()
        {
            await using var phone = await Phone.StartAsync();
            // Spaces around a typed barcode and lower case are accepted.
            phone.Do("tap Locate Container", "enter 1   cont002  ");
            phone.Shows("Scan LOCATION");
            var picture = Path.Combine(Path.GetTempPath(), "MobileScanner.Tests", Guid.NewGuid() + ".png");
            // Writes a Code 128 image of the location code as a PNG file, which the camera command
            // later points the scanner at.
            var pixels = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = { Width = 300, Height = 100 } }.Write("a-01-02");
            using (var file = File.Create(picture))
                new StbImageWriteSharp.ImageWriter().WritePng(pixels.Pixels, pixels.Width, pixels.Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, file);

            // With no file the camera scan gives no result and the page stays as it was; with the
            // picture, the decoded location completes the move.
            phone.Do("camera", "tap Use Camera");
            phone.Shows("Scan LOCATION");
            phone.Do("camera " + picture, "tap Use Camera");
            phone.Shows("CONT002", "A-01-02", "Container located.");
        }

        [Fact]
        public async Task WholeNumberEntryKeepsRangeAndEmptyIsZero()
        {
            await using var phone = await Phone.StartAsync(loggedIn: false);
            var entry = new Entry();
            // The Entry is built and changed on the app's loop, where the Xamarin.Forms controls
            // run.
            phone.Handheld.Loop.Invoke(() =>
            {
                // Range 0 to 10000: 10000 is kept, while 10001 and -1 are rejected and the
                // previous text is restored; empty text becomes "0".
                entry.Behaviors.Add(new WholeNumberEntryBehavior { MinSize = 0, MaxSize = 10000 });
                entry.Text = "10000";
                entry.Text = "10001";
                Assert.Equal("10000", entry.Text);
                entry.Text = "-1";
                Assert.Equal("10000", entry.Text);
                entry.Text = "";
                Assert.Equal("0", entry.Text);
            });
        }
    }
}
