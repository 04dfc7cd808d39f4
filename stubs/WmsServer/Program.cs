// Stand-in for the login and WMS web services (not to be had here): one small ASP.NET Core
// program serving both from an in-memory store seeded from seed.json. The login service listens on
// http://localhost:45459, the WMS on http://localhost:45469/quartermasterwmsapi (loopback only);
// `--login-port N --wms-port N` choose other ports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Galbelio.Login.ApiModels;
using GardaRen.ApiModels.Wms;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VALRIDOR.Utilities;
using Container = GardaRen.ApiModels.Wms.Container;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;
using Product = GardaRen.ApiModels.Wms.Product;
using StockItem = GardaRen.ApiModels.Wms.StockItem;

namespace WmsServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            int Port(string name, int fallback) => Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : fallback;
            var app = Build(Port("--login-port", 45459), Port("--wms-port", 45469));
            Console.WriteLine("Login service: " + app.Urls.First() + "   WMS: " + app.Urls.Last() + "/quartermasterwmsapi   (Ctrl+C stops)");
            app.Run();
        }

        /// <summary>The server on the given ports, seeded afresh, not yet started.</summary>
        public static WebApplication Build(int loginPort, int wmsPort)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.Services.Configure<JsonOptions>(o =>
            {
                o.SerializerOptions.PropertyNamingPolicy = null;
                o.SerializerOptions.Converters.Add(new System.Text.Json.Serialization.JsonStringEnumConverter());
            });
            var app = builder.Build();
            app.Urls.Add($"http://localhost:{loginPort}");
            app.Urls.Add($"http://localhost:{wmsPort}");

            var store = Store.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "seed.json"));
            var gate = new SemaphoreSlim(1);

            // One request at a time; unknown things answer 404, refused operations 500 with the
            // service's error body; the WMS wants a bearer token the login issued.
            app.Use(async (context, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    // The clients send unset filters as empty values: they count as not given.
                    context.Request.QueryString = QueryString.Create(context.Request.Query.Where(q => !string.IsNullOrEmpty(q.Value)));
                    var path = context.Request.Path.Value ?? "";
                    if (path.StartsWith("/quartermasterwmsapi/", StringComparison.OrdinalIgnoreCase) && !path.EndsWith("/Status/Ping", StringComparison.OrdinalIgnoreCase))
                    {
                        var header = context.Request.Headers.Authorization.ToString();
                        var user = header.StartsWith("Bearer ") ? store.UserOf(header.Substring(7)) : null;
                        if (user == null)
                        {
                            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                            return;
                        }
                        context.Items["user"] = user;
                    }
                    await next();
                }
                catch (NotFoundException ex)
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    await context.Response.WriteAsync(ex.Message);
                }
                catch (RefusedException ex)
                {
                    context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                    await context.Response.WriteAsJsonAsync(new { Message = ex.Message, InnerException = (object)null });
                }
                finally
                {
                    gate.Release();
                }
            });

            // Login service
            app.MapPost("/api/token", (TokenRequestModel request) => store.Login(request) is TokenResponseModel token ? Results.Ok(token) : Results.Unauthorized());
            app.MapGet("/Api/Status/Ping", () => true);

            var wms = app.MapGroup("/quartermasterwmsapi");
            wms.MapGet("/Status/Ping", () => true);
            wms.MapGet("/V1/System/Capabilities", () => store.Capabilities);

            wms.MapGet("/V1/WmsCompany/GetList", () => store.Companies);
            wms.MapGet("/V1/WmsCompany/{id:guid}", (Guid id) => store.Company(id));
            wms.MapPost("/V1/WmsCompany", (WmsCompany company) => store.SaveCompany(company));

            wms.MapGet("/V1/Address/DeliveryAddresses/{companyId:guid}", (Guid companyId) => store.Addresses.Where(a => a.CompanyId == companyId).ToList());
            wms.MapGet("/V1/Address/WarehouseAddresses", () => store.Addresses.Where(a => a.CompanyId == Guid.Empty).ToList());
            wms.MapGet("/V1/Address/Load/{id:guid}", (Guid id) => store.Address(id));
            wms.MapPost("/V1/Address/Save", (CollectionDeliveryAddress address) => store.SaveAddress(address));

            wms.MapGet("/V1/Product/{id:guid}", (Guid id) => store.Product(id));
            wms.MapPost("/V1/Product", (Product product) => store.SaveProduct(product));
            wms.MapGet("/V1/Product/Fetchall", (Guid companyId, bool? showDeleted) => store.FetchAll(companyId, showDeleted == true));
            wms.MapGet("/V1/Product/Find", (Guid companyId, string searchTerm) => store.Find(companyId, searchTerm));
            wms.MapPost("/V1/Product/{id:guid}/ScanData", (Guid id, ProductScanData data) => store.SaveScanData(id, data));
            wms.MapDelete("/V1/Product/{id:guid}/ScanData", (Guid id) => store.DeleteScanData(id));

            wms.MapGet("/V1/Location/Empty/{barcode}", (string barcode) => store.LocationEmpty(barcode));
            wms.MapGet("/V1/Location/Exists/{barcode}", (string barcode) => store.LocationExists(barcode));
            wms.MapGet("/V1/Location/Load/{barcode}", (string barcode) => store.LocationByBarcode(barcode));
            wms.MapGet("/V1/Location/{id:guid}", (Guid id) => store.LocationById(id));

            wms.MapGet("/V1/Container/Load", (Guid? id, string barcode, bool includeItems) => store.LoadContainer(id, barcode, includeItems));
            wms.MapGet("/V1/Container/LoadOrCreate", (string barcode, bool includeItems) => store.LoadOrCreateContainer(barcode, includeItems));
            wms.MapGet("/V1/Container/Search", (bool includeItems, Guid? companyId, Guid? productId, EDocumentStatus? status, string batchInfo1, string batchInfo2,
                string serialNumber1, string serialNumber2, DateTime? expireFrom, DateTime? expireTo, DateTime? manufacturedFrom, DateTime? manufacturedTo, bool? applyFilterToItems) =>
                store.Search(includeItems, companyId, productId, status, batchInfo1, batchInfo2, serialNumber1, serialNumber2, expireFrom, expireTo, manufacturedFrom, manufacturedTo, applyFilterToItems));
            wms.MapPut("/V1/Container/LocateWithBarcode", (string containerBarcode, string locationBarcode) => store.Locate(containerBarcode, locationBarcode));
            wms.MapPost("/V1/Container/{id:guid}/Fill", (Guid id, Guid documentProductLineId, List<StockItem> items) => store.Fill(id, documentProductLineId, items));
            wms.MapPost("/V1/Container/{id:guid}/FillFromSpec", (Guid id, Guid? outerId, Guid productId, Guid documentProductLineId, int qty, string batchInfo1, string batchInfo2,
                DateTime? expiryDate, DateTime? manufacturedDate) => store.FillFromSpec(id, outerId, productId, documentProductLineId, qty, batchInfo1, batchInfo2, expiryDate, manufacturedDate));
            wms.MapPost("/V1/Container/{id:guid}/Allocate", (Guid id, Guid documentProductLineId, List<Guid> itemIds) => store.Allocate(id, itemIds, documentProductLineId));
            wms.MapPost("/V1/Container/{id:guid}/AllocateFromSpec", (Guid id, Guid documentProductLineId, Guid productId, int qty, string batchInfo1, string batchInfo2,
                string serialNumber1, string serialNumber2, DateTime? expiryDate, DateTime? manufacturedDate) =>
                store.AllocateFromSpec(id, documentProductLineId, productId, qty, batchInfo1, batchInfo2, serialNumber1, serialNumber2, expiryDate, manufacturedDate));

            wms.MapGet("/V1/StockOuter/{id:guid}", (Guid id) => store.Outer(id));
            wms.MapPost("/V1/StockOuter", (StockOuter outer) => store.SaveOuter(outer));

            wms.MapPost("/V1/StockOverview", (StockOverviewParameters parameters) => store.StockOverview(parameters));
            wms.MapGet("/V1/StockOverview/DocumentProductLine/{id:guid}", (Guid id) => store.StockForLine(id));

            wms.MapGet("/V1/Document", (bool includeDocumentProductLines, Guid? companyId, EDocumentType? type, EDocumentStatus? status, DateTime? dateFrom, DateTime? dateTo,
                string searchTerm, int? noPerPage, int? pageNo) => store.ListDocuments(includeDocumentProductLines, companyId, type, status, dateFrom, dateTo, searchTerm, noPerPage, pageNo));
            wms.MapGet("/V1/Document/{id:guid}", (Guid id) => store.LoadDocument(id));
            wms.MapGet("/V1/Document/LoadFromProductLineId/{id:guid}", (Guid id) => store.LoadFromProductLineId(id));
            wms.MapPost("/V1/Document/LoadList", (List<Guid> ids) => store.LoadList(ids));
            wms.MapPost("/V1/Document/Save", (Document document) => store.SaveDocument(document));
            wms.MapPut("/V1/Document/Save", (Guid id, Document document) => store.SaveDocument(document));
            wms.MapPost("/V1/Document/{id:guid}/ChangeDocumentStatus/{status}", (Guid id, EDocumentStatus status, bool changeLines) => store.ChangeStatus(id, status, changeLines));
            wms.MapPost("/V1/Document/{id:guid}/RecordDocumentHistory", (Guid id) => store.RecordHistory(id));
            wms.MapPost("/V1/Document/{id:guid}/PackItem", (HttpContext context, Guid id, Guid documentProductLineId, int? qty, string serialNo) =>
                store.PackItem(id, documentProductLineId, qty, serialNo, (string)context.Items["user"]));
            wms.MapPost("/V1/Document/{id:guid}/AutoAllocate/{allowPartialAllocation:bool}", (Guid id, bool allowPartialAllocation) => store.AutoAllocate(id, allowPartialAllocation));
            wms.MapPost("/V1/Document/AutoAllocate/{allowPartialAllocation:bool}", (bool allowPartialAllocation, List<Guid> ids) => ids.Select(id => store.AutoAllocate(id, allowPartialAllocation)).ToList());
            wms.MapPost("/V1/Document/{id:guid}/Print", (Guid id, EDocumentPrint printType) => store.Print(new List<Document> { store.LoadDocument(id) }, printType));
            wms.MapPost("/V1/Document/PrintMany", (EDocumentPrint printType, List<Guid> ids) => store.PrintMany(ids, printType));

            wms.MapGet("/V1/DocumentHistory/List", (DateTime? fromDate, DateTime? toDate, EDocumentType? type, EDocumentStatus? status, int? originId) =>
                store.ListHistory(fromDate, toDate, type, status, originId));
            wms.MapGet("/V1/DocumentHistory/{id:guid}/HistoryIndex", (Guid id) => store.HistoryIndex(id));
            wms.MapGet("/V1/DocumentHistory/{id:guid}/ReprintFromHistory", (Guid id, DateTime historyTimeStamp) => store.Reprint(id, historyTimeStamp));
            wms.MapPost("/V1/DocumentHistory/SaveDocumentHistory", (Document document) => { store.RecordHistory(document); return document; });
            wms.MapPost("/V1/DocumentHistory/{id:int}/SaveDocumentHistory", (int id) => store.RecordHistory(id.ToZeroPaddedGuid()));

            return app;
        }
    }
}
