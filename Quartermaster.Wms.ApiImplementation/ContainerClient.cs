/*
 * Calls the container endpoints of the WMS API to load, search, allocate, fill and place
 * containers. Each method builds a route, usually with a query string assembled in a collection
 * from HttpUtility.ParseQueryString, whose ToString URL-encodes keys and values. It then hands the
 * route to the one ApiClient created in the constructor. Loads and searches use GET, and
 * allocation and filling use POST and return the updated container. Those POSTs send either a list
 * in the body or the whole specification in the query. Locating uses PUT and returns nothing.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels;
using GardaRen.ApiModels.Wms;
using Container = GardaRen.ApiModels.Wms.Container;
using StockItem = GardaRen.ApiModels.Wms.StockItem;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Quartermaster.Wms.ApiImplementation
{
    public class ContainerClient
    {
        /// <summary>
        /// Created once from the constructor arguments and shared by every call on this instance.
        /// </summary>
        readonly ApiClient Client;

        public ContainerClient(HttpClient client, string token, string url) {
            Client = new ApiClient(client, token, url);
        }

        public async Task<Container> LoadAsync(Guid id, bool includeItems)
        {
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            qsBuilder.Add("id", id.ToString());
            // Booleans are written by bool.ToString, so the server receives "True" or "False".
            qsBuilder.Add("includeItems", includeItems.ToString());
            return await Client.GetAsync<Container>("/V1/Container/Load?" + qsBuilder.ToString());
        }

        public async Task<Container> LoadAsync(string barcode, bool includeItems)
        {
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            // The barcode is trimmed and upper-cased before sending, so " ab12 " is looked up as
            // "AB12". A null barcode throws a NullReferenceException before any request is made.
            qsBuilder.Add("barcode", barcode.Trim().ToUpper());
            qsBuilder.Add("includeItems", includeItems.ToString());
            return await Client.GetAsync<Container>("/V1/Container/Load?" + qsBuilder.ToString());
        }

        public async Task<Container> LoadOrCreateAsync(string barcode, bool includeItems)
        {
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            // Unlike the barcode overload of LoadAsync, this sends the barcode exactly as given,
            // with no trimming or upper-casing.
            qsBuilder.Add("barcode", barcode);
            qsBuilder.Add("includeItems", includeItems.ToString());
            return await Client.GetAsync<Container>("/V1/Container/LoadOrCreate?" + qsBuilder.ToString());
        }

        public async Task<List<Container>> GetListAsync(
            bool includeItems,
            Guid? companyId = null,
            Guid? productId = null,
            EDocumentStatus? status = null,
            string batchInfo1 = null,
            string batchInfo2 = null,
            string serialNumber1 = null,
            string serialNumber2 = null,
            DateTime? expireFrom = null,
            DateTime? expireTo = null,
            DateTime? manufacturedFrom = null,
            DateTime? manufacturedTo = null,
            bool? applyFilterToItems = null)
        {
            // Only includeItems is always sent. Every other filter is added only when it has a
            // value, so an unset filter is absent from the query rather than sent empty.
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            qsBuilder.Add("includeItems", includeItems.ToString());
            if (companyId.HasValue) qsBuilder.Add("companyId", companyId.ToString());
            if (productId.HasValue) qsBuilder.Add("productId", productId.ToString());
            if (status.HasValue) qsBuilder.Add("status", status.ToString());
            if (batchInfo1 != null) qsBuilder.Add("batchInfo1", batchInfo1);
            if (batchInfo2 != null) qsBuilder.Add("batchInfo2", batchInfo2);
            if (serialNumber1 != null) qsBuilder.Add("serialNumber1", serialNumber1);
            if (serialNumber2 != null) qsBuilder.Add("serialNumber2", serialNumber2);
            // Dates go through Nullable<DateTime>.ToString(), which uses the current culture's
            // default date and time format rather than a fixed one.
            if (expireFrom.HasValue) qsBuilder.Add("expireFrom", expireFrom.ToString());
            if (expireTo.HasValue) qsBuilder.Add("expireTo", expireTo.ToString());
            if (manufacturedFrom.HasValue) qsBuilder.Add("manufacturedFrom", manufacturedFrom.ToString());
            if (manufacturedTo.HasValue) qsBuilder.Add("manufacturedTo", manufacturedTo.ToString());
            if (applyFilterToItems.HasValue) qsBuilder.Add("applyFilterToItems", applyFilterToItems.ToString());

            return await Client.GetAsync<List<Container>>("/V1/Container/Search?" + qsBuilder.ToString());
        }

        public async Task<Container> AllocateAsync(Guid containerId, List<Guid> stockItemIds, Guid documentProductLineId) {
            // The stock item ids travel as the request body and the document product line id in
            // the query. A Guid's default hyphenated form needs no escaping.
            return await Client.PostAsync<Container, List<Guid>>($"/V1/Container/{containerId}/Allocate?documentProductLineId={documentProductLineId}", stockItemIds);
        }

        public async Task<Container> AllocateAsync(
            Guid containerId,
            Guid documentProductLineId,
            Guid productId,
            EDocumentStatus status,
            int qty,
            int packQty,
            Boolean splitPacks,
            int innerItemsPackQty,
            string batchInfo1 = null,
            string batchInfo2 = null,
            string serialNumber1 = null,
            string serialNumber2 = null,
            DateTime? expiryDate = null,
            DateTime? manufacturedDate = null
            )
        {
            // The whole allocation specification goes in the query string, and the POST carries no
            // body. The seven required values are always sent, while the six optional batch,
            // serial and date values are sent only when set.
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            qsBuilder.Add("productId", productId.ToString());
            qsBuilder.Add("documentProductLineId", documentProductLineId.ToString());
            // The status is sent as its enum member name.
            qsBuilder.Add("status", status.ToString());
            qsBuilder.Add("qty", qty.ToString());
            qsBuilder.Add("packQty", packQty.ToString());
            qsBuilder.Add("splitPacks", splitPacks.ToString());
            qsBuilder.Add("innerItemsPackQty", innerItemsPackQty.ToString());
            if (batchInfo1 != null) qsBuilder.Add("batchInfo1", batchInfo1);
            if (batchInfo2 != null) qsBuilder.Add("batchInfo2", batchInfo2);
            if (serialNumber1 != null) qsBuilder.Add("serialNumber1", serialNumber1);
            if (serialNumber2 != null) qsBuilder.Add("serialNumber2", serialNumber2);
            if (expiryDate.HasValue) qsBuilder.Add("expiryDate", expiryDate.ToString());
            if (manufacturedDate.HasValue) qsBuilder.Add("manufacturedDate", manufacturedDate.ToString());

            return await Client.PostAsync<Container>($"/V1/Container/{containerId}/AllocateFromSpec?{qsBuilder.ToString()}");
        }

        public async Task<Container> FillAsync(Guid containerId, List<StockItem> stockItems, Guid documentProductLineId)
        {
            // Sends full StockItem objects in the body rather than ids, with the document product
            // line id in the query.
            return await Client.PostAsync<Container, List<StockItem>>($"/V1/Container/{containerId}/Fill?documentProductLineId={documentProductLineId}", stockItems);
        }

        public async Task<Container> FillAsync(
            Guid containerId,
            Guid? outerId,
            Guid productId,
            Guid documentProductLineId,
            int qty,
            string batchInfo1 = null,
            string batchInfo2 = null,
            DateTime? expiryDate = null,
            DateTime? manufacturedDate = null
            )
        {
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            qsBuilder.Add("productId", productId.ToString());
            qsBuilder.Add("documentProductLineId", documentProductLineId.ToString());
            qsBuilder.Add("qty", qty.ToString());
            // outerId is added even when null. Nullable<Guid>.ToString() then returns an empty
            // string, so the query carries "outerId=" with no value.
            qsBuilder.Add("outerId", outerId.ToString());
            if (batchInfo1 != null) qsBuilder.Add("batchInfo1", batchInfo1);
            if (batchInfo2 != null) qsBuilder.Add("batchInfo2", batchInfo2);
            if (expiryDate.HasValue) qsBuilder.Add("expiryDate", expiryDate.ToString());
            if (manufacturedDate.HasValue) qsBuilder.Add("manufacturedDate", manufacturedDate.ToString());

            return await Client.PostAsync<Container>($"/V1/Container/{containerId}/FillFromSpec?{qsBuilder.ToString()}");
        }

        public async Task LocateWithBarcode(
            string containerBarcode,
            string locationBarcode)
        {
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            qsBuilder.Add("containerBarcode", containerBarcode);
            qsBuilder.Add("locationBarcode", locationBarcode);
            // Both barcodes go unchanged into the query of a PUT with no body, and the task
            // carries no result.
            await Client.PutAsync("V1/Container/LocateWithBarcode?" + qsBuilder.ToString());
        }
    }
}
