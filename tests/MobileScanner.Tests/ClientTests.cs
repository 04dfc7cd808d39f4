/*
 * Runs the client classes from the two API libraries against a Server started afresh for each test
 * through IAsyncLifetime, so writes made in one test do not reach another. Client<T> builds a
 * client by reflection from its (HttpClient, token, base URL) constructor, so clients made through
 * it all carry the server's token. The tests pin down the server's seeded data and its rules:
 * issuing and refusing tokens, finding products by code or word, filling and allocating
 * containers, creating documents, changing status, packing and keeping history snapshots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Galbelio.Login.ApiImplementation;
using GardaRen.ApiModels.Wms;
using Quartermaster.Wms.ApiImplementation;
using VALRIDOR.Utilities;
using Xunit;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;

namespace MobileScanner.Tests
{
    /// <summary>The 005 and 007 clients against stubs/WmsServer.</summary>
    [Collection("App")]
    public class ClientTests : IAsyncLifetime
    {
        /// <summary>
        /// Set by InitializeAsync before each test and disposed by DisposeAsync after it.
        /// </summary>
        Server server;
        static readonly Guid Beans = new Guid("000000b0-0000-0000-0000-000000000001");
        static readonly Guid Soup = new Guid("000000b0-0000-0000-0000-000000000002");

        public async Task InitializeAsync() => server = await Server.StartAsync();
        public async Task DisposeAsync() => await server.DisposeAsync();

        /// <summary>
        /// Reflection call: T needs a public constructor taking exactly these three arguments in
        /// this order, otherwise CreateInstance throws MissingMethodException at run time instead
        /// of failing at compile time.
        /// </summary>
        T Client<T>() => (T)Activator.CreateInstance(typeof(T), server.Http, server.Token, server.WmsUrl);

        [Fact]
        public async Task LoginGivesTokenAndPingsAnswer()
        {
            var token = await new TokenClient(server.Http, server.LoginUrl).GetTokenAsync("bob", "bob123");
            Assert.Equal("bob", token.UserName);
            // An issued token is expected to stay valid for more than six days from now.
            Assert.True(token.Expires > DateTime.Now.AddDays(6));
            // Both status clients are pinged with an empty token, so the ping endpoints are
            // expected to answer without authorization.
            Assert.True(await new Galbelio.Login.ApiImplementation.StatusClient(server.Http, "", server.LoginUrl).PingAsync());
            Assert.True(await new Quartermaster.Wms.ApiImplementation.StatusClient(server.Http, "", server.WmsUrl).PingAsync());

            // A wrong password comes back as ApiClient's client-error form, "code: reason".
            var bad = await Assert.ThrowsAsync<Exception>(() => new TokenClient(server.Http, server.LoginUrl).GetTokenAsync("bob", "wrong"));
            Assert.Equal("401: Unauthorized", bad.Message);
        }

        [Fact]
        public async Task WmsRefusesCallsWithoutIssuedToken()
        {
            // An empty token and a token the server never issued must both be refused with 401.
            var anonymous = new WmsCompanyClient(server.Http, "", server.WmsUrl);
            Assert.Equal("401: Unauthorized", (await Assert.ThrowsAsync<Exception>(() => anonymous.GetListAsync())).Message);
            var forged = new WmsCompanyClient(server.Http, "not-issued", server.WmsUrl);
            Assert.Equal("401: Unauthorized", (await Assert.ThrowsAsync<Exception>(() => forged.GetListAsync())).Message);
        }

        [Fact]
        public async Task CompaniesListLoadAndSave()
        {
            var client = Client<WmsCompanyClient>();
            Assert.Equal(new[] { "Acme Foods Ltd", "Borealis Tools" }, (await client.GetListAsync()).Select(c => c.Name));
            var saved = await client.SaveAsync(new WmsCompany { Name = "Cobalt Ltd" });
            // Saving a company that has no Id is expected to return it with a server-assigned
            // non-empty Id, which LoadAsync then finds.
            Assert.NotEqual(Guid.Empty, saved.Id);
            Assert.Equal("Cobalt Ltd", (await client.LoadAsync(saved.Id)).Name);
        }

        [Fact]
        public async Task CapabilitiesComeFromSeed()
        {
            var list = await Client<CapabilitiesClient>().List();
            Assert.Contains(list, c => c.Name == ECapabilities.useWarehouseProductPacks.ToString());
        }

        [Fact]
        public async Task AddressesByCompanyAndWarehouse()
        {
            var client = Client<AddressClient>();
            var delivery = Assert.Single(await client.DeliveryAddressesAsync(Server.Acme));
            Assert.Equal("Corner Shop Ltd", delivery.DisplayName);
            // Warehouse addresses belong to no company, so their CompanyId is Guid.Empty.
            Assert.Equal(Guid.Empty, Assert.Single(await client.WarehouseAddressesAsync()).CompanyId);

            delivery.DisplayName = "Corner Shop (rear)";
            await client.SaveAsync(delivery);
            Assert.Equal("Corner Shop (rear)", (await client.LoadAsync(delivery.Id)).DisplayName);
        }

        [Fact]
        public async Task ProductsFindAndScanData()
        {
            var client = Client<ProductClient>();
            Assert.Equal(4, (await client.FetchAllAsync(Server.Acme)).Count);
            // FindAsync is expected to match a product by a barcode-like number and also by a
            // word. A number that matches nothing gives an empty list rather than an error.
            Assert.Equal("BEANS-400", Assert.Single(await client.FindAsync(Server.Acme, "15000000000018")).SKU);
            Assert.Equal("SOUP-TOM", Assert.Single(await client.FindAsync(Server.Acme, "tomato")).SKU);
            Assert.Empty(await client.FindAsync(Server.Acme, "6000000000017"));

            // SaveScanDataAsync returns the whole product with its scanning data attached. The
            // saved outer barcode then makes the product findable, and the lower-case search shows
            // that the match ignores case.
            var product = await client.SaveScanDataAsync(Soup, new ProductScanData { OuterBarcode = "OUT-SOUP", OuterBarcodeProductQty = 6 });
            Assert.Equal(6, Assert.Single(product.ScanningData).OuterBarcodeProductQty);
            // The barcode change is saved with SaveAsync. The reload after DeleteScanDataAsync
            // shows that ScanningData was cleared while this barcode was kept.
            product.Barcode = "NEW-SOUP";
            await client.SaveAsync(product);
            Assert.Equal("SOUP-TOM", Assert.Single(await client.FindAsync(Server.Acme, "out-soup")).SKU);

            await client.DeleteScanDataAsync(Soup);
            var reloaded = await client.LoadAsync(Soup);
            Assert.Empty(reloaded.ScanningData);
            Assert.Equal("NEW-SOUP", reloaded.Barcode);
        }

        [Fact]
        public async Task LocationsExistEmptyAndLoad()
        {
            var client = Client<LocationClient>();
            // A-01-02 exists and is empty, while A-01-01 exists but holds stock. An unknown
            // location gives false from Exists but a 404 exception from LoadAsync.
            Assert.True(await client.Exists("A-01-02"));
            Assert.False(await client.Exists("Z-99"));
            Assert.True(await client.IsLocationEmpty("A-01-02"));
            Assert.False(await client.IsLocationEmpty("A-01-01"));
            // LoadAsync takes either a location string or an Id; the second load uses the Id that
            // the first one returned.
            var bay = await client.LoadAsync("RECV-BAY1");
            Assert.Equal("Receiving bay 1", (await client.LoadAsync(bay.Id)).Description);
            Assert.StartsWith("404", (await Assert.ThrowsAsync<Exception>(() => client.LoadAsync("Z-99"))).Message);
        }

        [Fact]
        public async Task ContainersCreateLocateFillAndAllocate()
        {
            var client = Client<ContainerClient>();
            // A container created from a new barcode has no location until LocateWithBarcode is
            // called.
            var created = await client.LoadOrCreateAsync("CONT900", false);
            Assert.Null(created.Location);
            await client.LocateWithBarcode("CONT900", "RECV-BAY2");
            // Lower case and a trailing space in the barcode still find the container.
            Assert.Equal("RECV-BAY2", (await client.LoadAsync("cont900 ", false)).Location.FullLocationString);

            var receiptLine = new Guid("000000d0-0000-0000-0000-000000000102");
            // Filling 3 of the product against a receipt line returns stock with three items. Yet
            // the reload with false as its second argument shows that stock entry with no items.
            var filled = await client.FillAsync(created.Id, null, Soup, receiptLine, 3, "B-9");
            Assert.Equal(3, Assert.Single(filled.Stock).Items.Count);
            Assert.Empty(Assert.Single((await client.LoadAsync(created.Id, false)).Stock).Items);
            Assert.Contains(await client.GetListAsync(true, productId: Soup, batchInfo1: "B-9"), c => c.Barcode == "CONT900");

            var dispatchLine = new Guid("000000d0-0000-0000-0000-000000000601");
            // Worked numbers: 3 items filled, 2 allocated to the dispatch line, 1 left free. A
            // second request for 2 is therefore refused, with a message that names the free count.
            var allocated = await client.AllocateAsync(created.Id, dispatchLine, Soup, EDocumentStatus.Allocated, 2, 0, false, 0);
            Assert.Equal(2, allocated.Stock.SelectMany(s => s.Items).Count(i => i.DocumentProductLineId == dispatchLine));
            var refused = await Assert.ThrowsAsync<Exception>(() => client.AllocateAsync(created.Id, dispatchLine, Soup, EDocumentStatus.Allocated, 2, 0, false, 0));
            Assert.Contains("Only 1 free", refused.Message);
            Assert.StartsWith("404", (await Assert.ThrowsAsync<Exception>(() => client.LoadAsync("NOPE", false))).Message);
        }

        [Fact]
        public async Task StockOutersSaveAndLoad()
        {
            var client = Client<StockOuterClient>();
            // Only OriginalQty and the product Id are given; the returned object carries the Id
            // under which it is loaded again.
            var saved = await client.SaveAsync(new StockOuter { OriginalQty = 12, Product = new Product { Id = Beans } });
            Assert.Equal(12, (await client.LoadAsync(saved.Id)).OriginalQty);
        }

        [Fact]
        public async Task StockOverviewByProductAndLine()
        {
            var client = Client<StockOverviewClient>();
            // The seeded stock of this product appears as a single overview row with a quantity of
            // 10.
            var soup = Assert.Single(await client.List(new StockOverviewParameters { ProductId = Soup }));
            Assert.Equal(10, soup.Qty);
            // Sorted before comparing, so the assert does not depend on the order in which the
            // serial numbers are returned.
            var torches = await client.ForDocumentProductLine(new Guid("000000d0-0000-0000-0000-000000000402"));
            Assert.Equal(new[] { "SN1001", "SN1002" }, torches.Select(t => t.SerialNo).OrderBy(s => s));
        }

        [Fact]
        public async Task DocumentsListSaveStatusAndPrint()
        {
            var client = Client<DocumentClient>();
            // With the first flag false the documents come without product lines; with it true
            // they include them, as the next two asserts show.
            var receipts = await client.GetListAsync(false, false, Server.Acme, EDocumentType.GoodsReceipt, EDocumentStatus.Pending);
            Assert.Equal("PO-1001", Assert.Single(receipts).Ref1);
            Assert.Empty(receipts[0].ProductLines);
            Assert.Single(Assert.Single(await client.GetListAsync(true, false, searchTerm: "2002")).ProductLines);

            // Document 1 starts with two product lines: adding one and saving gives three, and
            // each of them has a non-empty Id.
            var document = await client.GetDocumentAsync(1.ToZeroPaddedGuid(), false);
            document.ProductLines.Add(new DocumentProductLine { Product = new Product { Id = Soup }, QtyRequested = 4 });
            var saved = await client.SaveAsync(document);
            Assert.Equal(3, saved.ProductLines.Count);
            Assert.DoesNotContain(saved.ProductLines, l => l.Id == Guid.Empty);

            var created = await client.CreateDocumentAsync(new Document { CompanyId = Server.Acme, Type = EDocumentType.GoodsDispatch, Ref1 = "SO-NEW" });
            // The next document created reads back as number 8 through Int32FromZeroPaddedGuid.
            Assert.Equal(8, created.Id.Int32FromZeroPaddedGuid());

            await client.ChangeDocumentStatus(created.Id, EDocumentStatus.Cancelled, true);
            Assert.Equal(EDocumentStatus.Cancelled, (await client.GetDocumentsAsync(new List<Guid> { created.Id })).Single().Status);

            // Print files are named from the print kind and the document number. For several
            // documents the numbers are joined with hyphens, as in "Allocation-4-5.json".
            var print = await client.DocumentPrintAsync(4.ToZeroPaddedGuid(), EDocumentPrint.DispatchNote, null);
            Assert.Equal("DispatchNote-4.json", print.FileName);
            Assert.Contains("SO-2001", Encoding.UTF8.GetString(print.Data));
            Assert.Equal("Allocation-4-5.json", (await client.DocumentPrintManyAsync(new List<Guid> { 4.ToZeroPaddedGuid(), 5.ToZeroPaddedGuid() }, EDocumentPrint.Allocation, null)).FileName);
        }

        [Fact]
        public async Task PackItemRecordsUserAndStopsAtAllocation()
        {
            var client = Client<DocumentClient>();
            var id = 5.ToZeroPaddedGuid();
            var line = new Guid("000000d0-0000-0000-0000-000000000501");

            // Packing 1 on this line records the calling user from the token and fills the line. A
            // second PackItem then comes back with an entry in FailedResults instead of throwing.
            var first = await client.PackItem(id, line, 1);
            var packed = Assert.Single(first.SuccessResults).ListItem;
            Assert.Empty(first.FailedResults);
            Assert.Equal(1, packed.QtyPacked);
            Assert.Equal("alice", Assert.Single(packed.PackingRecords).UserId);
            Assert.Equal(line, (await client.GetDocumentFromProductLineIdAsync(line)).ProductLines.Single().Id);

            var beyond = await client.PackItem(id, line, 1);
            Assert.Empty(beyond.SuccessResults);
            Assert.Contains("left to pack", Assert.Single(beyond.FailedResults).Message);
        }

        [Fact]
        public async Task AutoAllocateFullOrNothingUnlessPartial()
        {
            var client = Client<DocumentClient>();
            // Auto-allocating document 6 reports it fully allocated, with status Allocated.
            var refused = await client.AllocateDocument(6.ToZeroPaddedGuid(), false);
            Assert.True(refused.FullyAllocated);
            Assert.Equal(EDocumentStatus.Allocated, refused.Document.Status);

            var created = await client.CreateDocumentAsync(new Document { CompanyId = Server.Acme, Type = EDocumentType.GoodsDispatch,
                ProductLines = new List<DocumentProductLine> { new DocumentProductLine { Product = new Product { Id = Soup }, QtyRequested = 50 } } });
            // Worked numbers: 50 requested and 7 free. Without partial allocation nothing is
            // booked (Booked 0); with partial allocation 7 are booked and Needed is 50 - 7 = 43.
            var none = await client.AllocateDocument(created.Id, false);
            Assert.False(none.FullyAllocated);
            Assert.Equal(0, Assert.Single(none.AllocationResults).Booked);
            var partial = Assert.Single(await client.AllocateDocuments(new List<Guid> { created.Id }, true));
            Assert.Equal(7, Assert.Single(partial.AllocationResults).Booked);
            Assert.Equal(43, partial.AllocationResults[0].Needed);
        }

        [Fact]
        public async Task HistorySnapshotsListAndReprint()
        {
            var history = Client<DocumentHistoryClient>();
            var documents = Client<DocumentClient>();
            var id = 4.ToZeroPaddedGuid();
            // Document 4 gets two snapshots: one taken here by number before the status change,
            // and one from RecordDocumentHistoryAsync after it. Document 2 gets one snapshot,
            // taken from a loaded document object.
            await history.SaveDocumentHistory(4);
            await documents.ChangeDocumentStatus(id, EDocumentStatus.Ready, true);
            await documents.RecordDocumentHistoryAsync(id);
            await history.SaveDocumentHistory(await documents.GetDocumentAsync(2.ToZeroPaddedGuid(), false));

            // The index lists the snapshots oldest first, Allocated then Ready, so
            // index[0].Timestamp reprints the earlier one.
            var index = await history.HistoryIndexAsync(id);
            Assert.Equal(new[] { EDocumentStatus.Allocated, EDocumentStatus.Ready }, index.Select(i => i.Status));
            // Both dispatch snapshots belong to document 4; the single snapshot of document 2 is
            // found by its origin number.
            Assert.Equal(2, (await history.ListAsync(type: EDocumentType.GoodsDispatch)).Count);
            Assert.Equal("PO-1002", Assert.Single(await history.ListAsync(originId: 2)).Document.Ref1);

            var reprint = await history.ReprintDocumentFromHistoryAsync(id, index[0].Timestamp);
            Assert.Contains("\"Allocated\"", Encoding.UTF8.GetString(reprint.Data));
        }
    }
}
