// Stand-in for the login and WMS web services (not to be had here): the one in-memory store
// behind stubs/WmsServer, seeded from seed.json. It does the work the service's clients ask for;
// a printout is the document as JSON, as no print renderer is to be had.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Galbelio.Login.ApiModels;
using GardaRen.ApiModels;
using GardaRen.ApiModels.System;
using GardaRen.ApiModels.Wms;
using VALRIDOR.Utilities;
using Container = GardaRen.ApiModels.Wms.Container;
using ContainerStock = GardaRen.ApiModels.Wms.ContainerStock;
using EDataType = GardaRen.ApiModels.EDataType;
using EProductType = GardaRen.ApiModels.Wms.EProductType;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;
using Product = GardaRen.ApiModels.Wms.Product;
using StockItem = GardaRen.ApiModels.Wms.StockItem;

namespace WmsServer
{
    /// <summary>An unknown id or barcode: answered with 404.</summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message) { }
    }

    /// <summary>A refused operation: answered with 500 and the service's error body.</summary>
    public class RefusedException : Exception
    {
        public RefusedException(string message) : base(message) { }
    }

    public class User
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class Store
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { WriteIndented = true, Converters = { new JsonStringEnumConverter() } };

        public List<User> Users { get; set; } = new List<User>();
        public List<Capability> Capabilities { get; set; } = new List<Capability>();
        public List<WmsCompany> Companies { get; set; } = new List<WmsCompany>();
        public List<CollectionDeliveryAddress> Addresses { get; set; } = new List<CollectionDeliveryAddress>();
        public List<Product> Products { get; set; } = new List<Product>();
        public List<Location> Locations { get; set; } = new List<Location>();
        public List<Container> Containers { get; set; } = new List<Container>();
        public List<StockOuter> Outers { get; set; } = new List<StockOuter>();
        public List<Document> Documents { get; set; } = new List<Document>();
        public List<DocumentItemHistory> History { get; set; } = new List<DocumentItemHistory>();

        readonly Dictionary<string, TokenResponseModel> tokens = new Dictionary<string, TokenResponseModel>();

        public static Store Load(string path)
        {
            return JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(path), Json);
        }

        static T Copy<T>(T value)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, Json), Json);
        }

        static Guid NewIdIfEmpty(Guid id)
        {
            return id == Guid.Empty ? Guid.NewGuid() : id;
        }

        /// <summary>Replaces the stored one in its place, or adds a new one.</summary>
        static void Put<T>(List<T> list, T item, Predicate<T> same)
        {
            var index = list.FindIndex(same);
            if (index < 0) list.Add(item);
            else list[index] = item;
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static bool Has(string text, string term)
        {
            return string.IsNullOrEmpty(term) || (text ?? "").Contains(term, StringComparison.OrdinalIgnoreCase);
        }

        static T Found<T>(T value, string what) where T : class
        {
            return value ?? throw new NotFoundException(what + " not found.");
        }

        #region Login
        public TokenResponseModel Login(TokenRequestModel request)
        {
            var user = Users.FirstOrDefault(u => Same(u.UserName, request?.UserId) && u.Password == request.Password);
            if (user == null)
                return null;
            var token = new TokenResponseModel
            {
                Sub = user.UserName,
                UserName = user.UserName,
                AccessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)),
                Expires = DateTime.Now.AddDays(7)
            };
            lock (tokens)
                tokens[token.AccessToken] = token;
            return token;
        }

        /// <summary>The user of a token the login issued that has not expired, else null.</summary>
        public string UserOf(string accessToken)
        {
            lock (tokens)
                return accessToken != null && tokens.TryGetValue(accessToken, out var t) && t.Expires > DateTime.Now ? t.UserName : null;
        }
        #endregion

        #region Companies, addresses, products, outers
        public WmsCompany Company(Guid id) => Found(Companies.FirstOrDefault(c => c.Id == id), "Company");

        public WmsCompany SaveCompany(WmsCompany company)
        {
            company.Id = NewIdIfEmpty(company.Id);
            Put(Companies, company, c => c.Id == company.Id);
            return company;
        }

        public CollectionDeliveryAddress Address(Guid id) => Found(Addresses.FirstOrDefault(a => a.Id == id), "Address");

        public CollectionDeliveryAddress SaveAddress(CollectionDeliveryAddress address)
        {
            address.Id = NewIdIfEmpty(address.Id);
            Put(Addresses, address, a => a.Id == address.Id);
            return address;
        }

        public Product Product(Guid id) => Found(Products.FirstOrDefault(p => p.Id == id), "Product");

        public List<Product> FetchAll(Guid companyId, bool showDeleted)
        {
            return Products.Where(p => p.CompanyId == companyId && (showDeleted || p.Auditing?.Deleted != true)).ToList();
        }

        public List<Product> Find(Guid companyId, string term)
        {
            term = term?.Trim() ?? "";
            return FetchAll(companyId, false).Where(p =>
                Same(p.SKU, term) || Same(p.Barcode, term)
                || p.ScanningData.Any(s => Same(s.OuterBarcode, term) || Same(s.BarcodeEAN, term) || Same(s.BarcodeUPC, term))
                || (term != "" && (Has(p.SKU, term) || Has(p.Description, term)))).ToList();
        }

        public Product SaveProduct(Product product)
        {
            product.Id = NewIdIfEmpty(product.Id);
            product.ScanningData = product.ScanningData ?? new List<ProductScanData>();
            foreach (var data in product.ScanningData)
            {
                data.Id = NewIdIfEmpty(data.Id);
                data.ProductId = product.Id;
            }
            product.Auditing = product.Auditing ?? new Auditing();
            product.Auditing.EditedTimestamp = DateTime.Now;
            Put(Products, product, p => p.Id == product.Id);
            return product;
        }

        public Product SaveScanData(Guid productId, ProductScanData data)
        {
            var product = Product(productId);
            data.Id = NewIdIfEmpty(data.Id);
            data.ProductId = productId;
            product.ScanningData.RemoveAll(s => s.Id == data.Id);
            product.ScanningData.Insert(0, data);
            return product;
        }

        public void DeleteScanData(Guid productId)
        {
            Product(productId).ScanningData.Clear();
        }

        public StockOuter Outer(Guid id) => Found(Outers.FirstOrDefault(o => o.Id == id), "Stock outer");

        public StockOuter SaveOuter(StockOuter outer)
        {
            outer.Id = NewIdIfEmpty(outer.Id);
            outer.Auditing = outer.Auditing ?? new Auditing();
            Put(Outers, outer, o => o.Id == outer.Id);
            return outer;
        }
        #endregion

        #region Locations and containers
        public Location LocationById(Guid id) => Found(Locations.FirstOrDefault(l => l.Id == id), "Location");

        public Location LocationByBarcode(string barcode) => Found(Locations.FirstOrDefault(l => Same(l.FullLocationString, barcode)), "Location " + barcode);

        public bool LocationExists(string barcode) => Locations.Any(l => Same(l.FullLocationString, barcode));

        public bool LocationEmpty(string barcode)
        {
            var location = LocationByBarcode(barcode);
            return !Containers.Any(c => c.LocationId == location.Id);
        }

        Container StoredContainer(Guid id) => Found(Containers.FirstOrDefault(c => c.Id == id), "Container");

        Container StoredContainer(string barcode) => Found(Containers.FirstOrDefault(c => Same(c.Barcode, barcode)), "Container " + barcode);

        /// <summary>A copy for the reply: its location filled in, its stock items left out unless asked for.</summary>
        Container Output(Container container, bool includeItems)
        {
            var result = Copy(container);
            result.Location = Locations.FirstOrDefault(l => l.Id == result.LocationId);
            foreach (var stock in result.Stock)
            {
                stock.Product = Products.FirstOrDefault(p => p.Id == stock.Product?.Id) ?? stock.Product;
                stock.Qty = stock.Items.Count;
                if (!includeItems)
                    stock.Items = new List<StockItem>();
            }
            return result;
        }

        public Container LoadContainer(Guid? id, string barcode, bool includeItems)
        {
            return Output(id.HasValue ? StoredContainer(id.Value) : StoredContainer(barcode), includeItems);
        }

        public Container LoadOrCreateContainer(string barcode, bool includeItems)
        {
            if (string.IsNullOrWhiteSpace(barcode))
                throw new RefusedException("A container needs a barcode.");
            var container = Containers.FirstOrDefault(c => Same(c.Barcode, barcode));
            if (container == null)
            {
                container = new Container { Id = Guid.NewGuid(), Barcode = barcode.Trim(), Status = EDocumentStatus.Pending };
                Containers.Add(container);
            }
            return Output(container, includeItems);
        }

        public void Locate(string containerBarcode, string locationBarcode)
        {
            var container = StoredContainer(containerBarcode);
            container.LocationId = LocationByBarcode(locationBarcode).Id;
        }

        IEnumerable<StockItem> Items(Container container) => container.Stock.SelectMany(s => s.Items);

        IEnumerable<StockItem> AllItems() => Containers.SelectMany(Items);

        HashSet<Guid> DispatchLineIds()
        {
            return Documents.Where(d => d.Type == EDocumentType.GoodsDispatch || d.Type == EDocumentType.DirectGoodsDispatch)
                .SelectMany(d => d.ProductLines).Select(l => l.Id).ToHashSet();
        }

        /// <summary>Units not allocated to a dispatch line.</summary>
        IEnumerable<StockItem> FreeItems(IEnumerable<StockItem> items)
        {
            var dispatchLines = DispatchLineIds();
            return items.Where(i => !dispatchLines.Contains(i.DocumentProductLineId));
        }

        public List<Container> Search(bool includeItems, Guid? companyId, Guid? productId, EDocumentStatus? status, string batchInfo1, string batchInfo2,
            string serialNumber1, string serialNumber2, DateTime? expireFrom, DateTime? expireTo, DateTime? manufacturedFrom, DateTime? manufacturedTo, bool? applyFilterToItems)
        {
            bool Matches(StockItem i) =>
                (!companyId.HasValue || Products.Any(p => p.Id == i.ProductId && p.CompanyId == companyId))
                && (!productId.HasValue || i.ProductId == productId)
                && (batchInfo1 == null || Same(i.BatchInfo1, batchInfo1)) && (batchInfo2 == null || Same(i.BatchInfo2, batchInfo2))
                && (serialNumber1 == null || Same(i.SerialNumber1, serialNumber1)) && (serialNumber2 == null || Same(i.SerialNumber2, serialNumber2))
                && (!expireFrom.HasValue || i.DateExpires >= expireFrom) && (!expireTo.HasValue || i.DateExpires <= expireTo)
                && (!manufacturedFrom.HasValue || i.DateManufactured >= manufacturedFrom) && (!manufacturedTo.HasValue || i.DateManufactured <= manufacturedTo);

            bool itemFilter = companyId.HasValue || productId.HasValue || batchInfo1 != null || batchInfo2 != null || serialNumber1 != null
                || serialNumber2 != null || expireFrom.HasValue || expireTo.HasValue || manufacturedFrom.HasValue || manufacturedTo.HasValue;
            var result = new List<Container>();
            foreach (var container in Containers.Where(c => (!status.HasValue || c.Status == status) && (!itemFilter || Items(c).Any(Matches))))
            {
                var output = Output(container, includeItems);
                if (applyFilterToItems == true && itemFilter)
                {
                    foreach (var stock in output.Stock)
                        stock.Items = stock.Items.Where(Matches).ToList();
                    output.Stock.RemoveAll(s => includeItems && s.Items.Count == 0);
                }
                result.Add(output);
            }
            return result;
        }

        (Document, DocumentProductLine) Line(Guid lineId)
        {
            var document = Documents.FirstOrDefault(d => d.ProductLines.Any(l => l.Id == lineId));
            if (document == null)
                throw new NotFoundException("Document product line not found.");
            return (document, document.ProductLines.First(l => l.Id == lineId));
        }

        /// <summary>Books units into a container against a document line, one StockItem a unit.</summary>
        Container Book(Container container, DocumentProductLine line, Document document, List<StockItem> items, StockOuter outer)
        {
            if (items.Count == 0)
                throw new RefusedException("Nothing to book.");
            foreach (var item in items)
            {
                item.Id = NewIdIfEmpty(item.Id);
                item.ContainerId = container.Id;
                item.DocumentProductLineId = line.Id;
                item.DateReveived = item.DateReveived ?? DateTime.Now;
            }
            var first = items[0];
            container.Stock.Add(new ContainerStock
            {
                ContainerId = container.Id,
                Product = Product(first.ProductId),
                Status = EDocumentStatus.InStock,
                Outer = outer,
                Qty = items.Count,
                DocumentId = document.Id,
                DateReceived = first.DateReveived,
                DateManufactured = first.DateManufactured,
                DateExpires = first.DateExpires,
                BatchInfo1 = first.BatchInfo1,
                BatchInfo2 = first.BatchInfo2,
                SerialNumber1 = items.Count == 1 ? first.SerialNumber1 : null,
                Items = items
            });
            line.QtyAllocated += items.Count;
            return Output(container, true);
        }

        public Container Fill(Guid containerId, Guid lineId, List<StockItem> items)
        {
            var (document, line) = Line(lineId);
            return Book(StoredContainer(containerId), line, document, items ?? new List<StockItem>(), null);
        }

        public Container FillFromSpec(Guid containerId, Guid? outerId, Guid productId, Guid lineId, int qty, string batchInfo1, string batchInfo2, DateTime? expiryDate, DateTime? manufacturedDate)
        {
            var (document, line) = Line(lineId);
            Product(productId);
            var outer = outerId.HasValue ? Outer(outerId.Value) : null;
            var items = Enumerable.Range(0, Math.Max(qty, 0)).Select(_ => new StockItem
            {
                ProductId = productId,
                OuterId = outerId,
                Type = outer == null ? EProductType.Single : EProductType.Carton,
                InnerQtyPerOuter = outer?.OriginalQty ?? 0,
                BatchInfo1 = batchInfo1,
                BatchInfo2 = batchInfo2,
                DateExpires = expiryDate,
                DateManufactured = manufacturedDate
            }).ToList();
            return Book(StoredContainer(containerId), line, document, items, outer);
        }

        Container Assign(Container container, DocumentProductLine line, List<StockItem> items)
        {
            foreach (var item in items)
                item.DocumentProductLineId = line.Id;
            line.QtyAllocated += items.Count;
            return Output(container, true);
        }

        public Container Allocate(Guid containerId, List<Guid> itemIds, Guid lineId)
        {
            var container = StoredContainer(containerId);
            var (_, line) = Line(lineId);
            var items = FreeItems(Items(container)).Where(i => itemIds.Contains(i.Id)).ToList();
            if (items.Count != itemIds.Distinct().Count())
                throw new RefusedException("Some stock items are not free in container " + container.Barcode + ".");
            return Assign(container, line, items);
        }

        public Container AllocateFromSpec(Guid containerId, Guid lineId, Guid productId, int qty, string batchInfo1, string batchInfo2,
            string serialNumber1, string serialNumber2, DateTime? expiryDate, DateTime? manufacturedDate)
        {
            var container = StoredContainer(containerId);
            var (_, line) = Line(lineId);
            var items = FreeItems(Items(container)).Where(i => i.ProductId == productId
                && (batchInfo1 == null || Same(i.BatchInfo1, batchInfo1)) && (batchInfo2 == null || Same(i.BatchInfo2, batchInfo2))
                && (serialNumber1 == null || Same(i.SerialNumber1, serialNumber1)) && (serialNumber2 == null || Same(i.SerialNumber2, serialNumber2))
                && (!expiryDate.HasValue || i.DateExpires == expiryDate) && (!manufacturedDate.HasValue || i.DateManufactured == manufacturedDate))
                .Take(qty).ToList();
            if (items.Count < qty)
                throw new RefusedException($"Only {items.Count} free units of that spec in container {container.Barcode}.");
            return Assign(container, line, items);
        }
        #endregion

        #region Documents
        Document StoredDocument(Guid id) => Found(Documents.FirstOrDefault(d => d.Id == id), "Document");

        /// <summary>A copy for the reply: lines with their current product, and the containers of the units allocated to them.</summary>
        Document Output(Document document, bool includeLines = true)
        {
            var result = Copy(document);
            if (!includeLines)
                result.ProductLines = new List<DocumentProductLine>();
            foreach (var line in result.ProductLines)
            {
                line.Product = Products.FirstOrDefault(p => p.Id == line.Product?.Id) ?? line.Product;
                line.AllocatedStockContainers = Containers.Where(c => Items(c).Any(i => i.DocumentProductLineId == line.Id)).Select(c =>
                {
                    var container = Output(c, true);
                    foreach (var stock in container.Stock)
                    {
                        stock.Items = stock.Items.Where(i => i.DocumentProductLineId == line.Id).ToList();
                        stock.Qty = stock.Items.Count;
                    }
                    container.Stock.RemoveAll(s => s.Qty == 0);
                    return container;
                }).ToList();
            }
            return result;
        }

        public Document LoadDocument(Guid id) => Output(StoredDocument(id));

        public Document LoadFromProductLineId(Guid lineId) => Output(Line(lineId).Item1);

        public List<Document> LoadList(List<Guid> ids) => ids.Select(LoadDocument).ToList();

        public List<Document> ListDocuments(bool includeLines, Guid? companyId, EDocumentType? type, EDocumentStatus? status, DateTime? dateFrom, DateTime? dateTo,
            string searchTerm, int? noPerPage, int? pageNo)
        {
            var found = Documents.Where(d => (!companyId.HasValue || d.CompanyId == companyId) && (!type.HasValue || d.Type == type)
                && (!status.HasValue || d.Status == status)
                && (!dateFrom.HasValue || d.Auditing.CreatedTimestamp >= dateFrom) && (!dateTo.HasValue || d.Auditing.CreatedTimestamp <= dateTo)
                && (string.IsNullOrWhiteSpace(searchTerm) || Has(d.Ref1, searchTerm.Trim()) || Has(d.Ref2, searchTerm.Trim())
                    || d.Id.Int32FromZeroPaddedGuid().ToString() == searchTerm.Trim()))
                .OrderBy(d => d.Id.Int32FromZeroPaddedGuid());
            var page = noPerPage.HasValue && noPerPage > 0 ? found.Skip(Math.Max((pageNo ?? 1) - 1, 0) * noPerPage.Value).Take(noPerPage.Value) : found;
            return page.Select(d => Output(d, includeLines)).ToList();
        }

        /// <summary>Creates the document when its id is empty or unknown; lines sent with an empty id become new lines.</summary>
        public Document SaveDocument(Document document)
        {
            var stored = Documents.FirstOrDefault(d => d.Id == document.Id && d.Id != Guid.Empty);
            if (stored == null)
            {
                document.Id = (Documents.Select(d => d.Id.Int32FromZeroPaddedGuid()).DefaultIfEmpty(0).Max() + 1).ToZeroPaddedGuid();
                document.Auditing = document.Auditing ?? new Auditing();
            }
            document.ProductLines = document.ProductLines ?? new List<DocumentProductLine>();
            foreach (var line in document.ProductLines)
            {
                var old = stored?.ProductLines.FirstOrDefault(l => l.Id == line.Id && l.Id != Guid.Empty);
                line.Id = NewIdIfEmpty(line.Id);
                line.DocumentId = document.Id;
                line.AllocatedStockContainers = new List<Container>();
                // What the warehouse booked and packed stays the server's, whatever copy was sent.
                line.QtyAllocated = old?.QtyAllocated ?? 0;
                line.QtyPacked = old?.QtyPacked ?? 0;
                line.PackingRecords = old?.PackingRecords ?? new List<DocumentProductLinePackRecord>();
            }
            if (stored != null)
            {
                document.Auditing = stored.Auditing;
                document.Auditing.EditedTimestamp = DateTime.Now;
                Documents.Remove(stored);
            }
            Documents.Add(document);
            return Output(document);
        }

        public ListProcessingResult<Document> ChangeStatus(Guid id, EDocumentStatus status, bool changeLines)
        {
            var document = StoredDocument(id);
            document.Status = status;
            if (changeLines)
                document.ProductLines.ForEach(l => l.Status = status);
            return new ListProcessingResult<Document>
            {
                Messages = "",
                SuccessResults = new List<ListProcessingResultItem<Document>> { new ListProcessingResultItem<Document> { ListItem = Output(document), Message = "Status changed to " + status + "." } },
                FailedResults = new List<ListProcessingResultItem<Document>>()
            };
        }

        /// <summary>Records the packing of allocated units of a line that are not packed yet, one at a time.</summary>
        public ListProcessingResult<DocumentProductLine> PackItem(Guid documentId, Guid lineId, int? qty, string serialNo, string user)
        {
            var document = StoredDocument(documentId);
            var line = document.ProductLines.FirstOrDefault(l => l.Id == lineId) ?? throw new NotFoundException("Document product line not found.");
            var result = new ListProcessingResult<DocumentProductLine>
            {
                Messages = "",
                SuccessResults = new List<ListProcessingResultItem<DocumentProductLine>>(),
                FailedResults = new List<ListProcessingResultItem<DocumentProductLine>>()
            };
            int packed = 0;
            for (; packed < (qty ?? 1); packed++)
            {
                var item = AllItems().FirstOrDefault(i => i.DocumentProductLineId == line.Id
                    && line.PackingRecords.All(r => r.ItemId != i.Id)
                    && (string.IsNullOrEmpty(serialNo) || Same(i.SerialNumber1, serialNo)));
                if (item == null)
                    break;
                line.PackingRecords.Add(new DocumentProductLinePackRecord { Id = Guid.NewGuid(), DocumentItemId = line.Id, TimeStamp = DateTime.Now, ItemId = item.Id, UserId = user });
                line.QtyPacked++;
            }
            var output = Output(document).ProductLines.First(l => l.Id == lineId);
            if (packed < (qty ?? 1))
                result.FailedResults.Add(new ListProcessingResultItem<DocumentProductLine> { ListItem = output, Message = $"No allocated unit{(string.IsNullOrEmpty(serialNo) ? "" : " with serial " + serialNo)} is left to pack on this line." });
            if (packed > 0)
                result.SuccessResults.Add(new ListProcessingResultItem<DocumentProductLine> { ListItem = output, Message = $"Packed {packed}." });
            result.Messages = $"Packed {packed} of {qty ?? 1}.";
            return result;
        }

        /// <summary>Allocates free units in located containers to each line up to its requested qty.</summary>
        public DocumentAllocationResult AutoAllocate(Guid id, bool allowPartial)
        {
            var document = StoredDocument(id);
            var plan = new List<(DocumentProductLine line, List<StockItem> items)>();
            var taken = new HashSet<Guid>();
            foreach (var line in document.ProductLines)
            {
                var needed = Math.Max(line.QtyRequested - line.QtyAllocated, 0);
                var items = FreeItems(Containers.Where(c => c.LocationId != Guid.Empty).SelectMany(Items))
                    .Where(i => i.ProductId == line.Product?.Id && !taken.Contains(i.Id)).Take(needed).ToList();
                items.ForEach(i => taken.Add(i.Id));
                plan.Add((line, items));
            }
            bool full = plan.All(p => p.line.QtyAllocated + p.items.Count >= p.line.QtyRequested);
            var result = new DocumentAllocationResult { FullyAllocated = full };
            if (!full && !allowPartial)
            {
                result.AllocationMessages.Add("Not enough free stock; nothing was allocated.");
                plan = plan.Select(p => (p.line, new List<StockItem>())).ToList();
            }
            foreach (var (line, items) in plan)
            {
                items.ForEach(i => i.DocumentProductLineId = line.Id);
                line.QtyAllocated += items.Count;
                result.AllocationResults.Add(new DocumentAllocationResultItem
                {
                    DocumentProductLineId = line.Id,
                    Allocated = line.QtyAllocated >= line.QtyRequested,
                    Requested = line.QtyRequested,
                    Booked = line.QtyAllocated,
                    Needed = Math.Max(line.QtyRequested - line.QtyAllocated, 0),
                    AllStockContainersLocated = true,
                    AllAttributesEntered = true
                });
            }
            if (full)
                document.Status = EDocumentStatus.Allocated;
            result.Document = Output(document);
            return result;
        }

        public FileAttachment Print(List<Document> documents, EDocumentPrint printType)
        {
            return new FileAttachment
            {
                FileName = $"{printType}-{string.Join("-", documents.Select(d => d.Id.Int32FromZeroPaddedGuid()))}.json",
                DataType = EDataType.JSON,
                Data = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(documents.Count == 1 ? (object)documents[0] : documents, Json)),
                Auditing = new Auditing()
            };
        }

        public FileAttachment PrintMany(List<Guid> ids, EDocumentPrint printType) => Print(LoadList(ids), printType);
        #endregion

        #region History
        public void RecordHistory(Document document)
        {
            History.Add(new DocumentItemHistory { DocumentId = document.Id, Status = document.Status, Timestamp = DateTime.Now, Document = Copy(document) });
        }

        public void RecordHistory(Guid id) => RecordHistory(LoadDocument(id));

        public List<DocumentItemHistory> ListHistory(DateTime? fromDate, DateTime? toDate, EDocumentType? type, EDocumentStatus? status, int? originId)
        {
            return History.Where(h => (!fromDate.HasValue || h.Timestamp >= fromDate) && (!toDate.HasValue || h.Timestamp <= toDate)
                && (!type.HasValue || h.Document.Type == type) && (!status.HasValue || h.Status == status)
                && (!originId.HasValue || h.DocumentId == originId.Value.ToZeroPaddedGuid())).ToList();
        }

        public List<DocumentItemHistoryIndex> HistoryIndex(Guid id)
        {
            return History.Where(h => h.DocumentId == id).Select(h => new DocumentItemHistoryIndex { DocumentId = h.DocumentId, Status = h.Status, Timestamp = h.Timestamp }).ToList();
        }

        public FileAttachment Reprint(Guid id, DateTime timestamp)
        {
            var snapshot = Found(History.FirstOrDefault(h => h.DocumentId == id && h.Timestamp.ToString("s") == timestamp.ToString("s")), "History entry");
            return Print(new List<Document> { snapshot.Document }, EDocumentPrint.DispatchNote);
        }
        #endregion

        #region Stock overview
        public List<StockOverviewLineItem> StockOverview(StockOverviewParameters p, bool perUnit = false)
        {
            var rows = from c in Containers
                       from s in c.Stock
                       from i in s.Items
                       let product = Products.FirstOrDefault(x => x.Id == i.ProductId)
                       let owner = Documents.SelectMany(d => d.ProductLines.Select(l => (d, l))).FirstOrDefault(x => x.l.Id == i.DocumentProductLineId)
                       let location = Locations.FirstOrDefault(l => l.Id == c.LocationId)
                       where (!p.CompanyId.HasValue || product?.CompanyId == p.CompanyId) && (!p.ProductId.HasValue || i.ProductId == p.ProductId)
                           && (!p.EDocumentStatus.HasValue || owner.d?.Status == p.EDocumentStatus)
                           && Has(owner.d?.Ref1, p.DocRef1Search) && Has(owner.d?.Ref2, p.DocRef2Search) && Has(owner.l?.Ref3, p.DocRef3Search)
                           && Has(c.Barcode, p.ContainerSearch) && Has(location?.FullLocationString, p.LocationSearch)
                           && Has(i.BatchInfo1, p.BatchInfo1Search) && Has(i.BatchInfo2, p.BatchInfo2Search) && Has(i.SerialNumber1, p.SerialNoSearch)
                       select new { c, s, i, product, owner.d, owner.l, location };
            return rows.GroupBy(r => perUnit ? (r.i.Id, r.c.Id, r.i.DocumentProductLineId)
                    : p.EStockOverviewDetailLevel == EStockOverviewDetailLevel.Product ? (r.i.ProductId, Guid.Empty, Guid.Empty)
                    : p.EStockOverviewDetailLevel == EStockOverviewDetailLevel.Container ? (r.i.ProductId, r.c.Id, Guid.Empty)
                    : (r.i.ProductId, r.c.Id, r.i.DocumentProductLineId))
                .Select(g =>
                {
                    var r = g.First();
                    bool byContainer = p.EStockOverviewDetailLevel != EStockOverviewDetailLevel.Product;
                    bool byDocument = p.EStockOverviewDetailLevel == EStockOverviewDetailLevel.Document;
                    return new StockOverviewLineItem
                    {
                        Company = Companies.FirstOrDefault(x => x.Id == r.product?.CompanyId),
                        Product = r.product,
                        Status = byDocument ? r.d?.Status : null,
                        ComtainerId = byContainer ? r.c.Id : (Guid?)null,
                        Container = byContainer ? r.c.Barcode : null,
                        LocationId = byContainer ? r.location?.Id : null,
                        Location = byContainer ? r.location?.FullLocationString : null,
                        DocumentId = byDocument ? r.d?.Id.Int32FromZeroPaddedGuid().ToString() : null,
                        DocumentProductLineId = byDocument ? r.l?.Id.ToString() : null,
                        DocumentDate = byDocument ? r.d?.Auditing?.CreatedTimestamp.ToString("s") : null,
                        DocRef1 = byDocument ? r.d?.Ref1 : null,
                        DocRef2 = byDocument ? r.d?.Ref2 : null,
                        BatchInfo1 = byDocument ? r.i.BatchInfo1 : null,
                        BatchInfo2 = byDocument ? r.i.BatchInfo2 : null,
                        SerialNo = g.Count() == 1 ? r.i.SerialNumber1 : null,
                        LineRef1 = byDocument ? r.l?.Ref1 : null,
                        Qty = g.Count(),
                        PackQty = r.s.Outer?.OriginalQty ?? 0,
                        PackType = r.s.Outer == null ? EItemType.SingleItem : EItemType.Carton,
                        Total = g.Count(),
                        ItemType = EItemType.SingleItem
                    };
                }).ToList();
        }

        public List<StockOverviewLineItem> StockForLine(Guid lineId)
        {
            Line(lineId);
            return StockOverview(new StockOverviewParameters { EStockOverviewDetailLevel = EStockOverviewDetailLevel.Document }, true)
                .Where(r => r.DocumentProductLineId == lineId.ToString()).ToList();
        }
        #endregion
    }
}
