/*
 * Calls the document endpoints of the WMS API to load, search, save, change status, print, pack
 * and auto-allocate documents. Every request goes through one ApiClient built in the constructor.
 * Query strings come from HttpUtility.ParseQueryString collections; interpolating one into the
 * route calls its URL-encoding ToString. Create and save each make two requests: the write, then a
 * fresh GetDocumentAsync of the returned id without items. Callers therefore receive the server's
 * current state rather than the write response.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels;
using GardaRen.ApiModels.Wms;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Quartermaster.Wms.ApiImplementation
{
    public class DocumentClient
    {
        private readonly ApiClient _client;
        public DocumentClient(HttpClient client, string token, string url)
        {
            _client = new ApiClient(client, token, url);
        }

        public async Task<Document> GetDocumentAsync(System.Guid id, bool includeItems)
        {
            NameValueCollection qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            qsBuilder.Add("includeItems", includeItems.ToString());
            // The id goes in the path, and includeItems goes in the query as "True" or "False".
            return await _client.GetAsync<Document>($"/V1/Document/{id.ToString()}?{qsBuilder}");
        }

        public async Task<Document> GetDocumentFromProductLineIdAsync(System.Guid id)
        {
            return await _client.GetAsync<Document>($"/V1/Document/LoadFromProductLineId/{id.ToString()}");
        }

        public async Task ChangeDocumentStatus(System.Guid id, EDocumentStatus status, bool changeLines)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            qsBuilder.Add("changeLines", changeLines.ToString());
            // The status enum member name becomes a path segment, and the ListProcessingResult the
            // server returns is discarded.
            await _client.PostAsync<ListProcessingResult<Document>>($"/V1/Document/{id}/ChangeDocumentStatus/{status}?{qsBuilder}");
        }

        public async Task RecordDocumentHistoryAsync(System.Guid id)
        {
            await _client.PostAsync($"/V1/Document/{id}/RecordDocumentHistory");
        }       

        public async Task<List<Document>> GetDocumentsAsync(List<System.Guid> ids)
        {
            return await _client.PostAsync<List<Document>, List<System.Guid>>($"/V1/Document/LoadList", ids);
        }

        public async Task<Document> CreateDocumentAsync(Document document)
        {
            // The write response is used only for its Id, and the returned document is reloaded
            // with includeItems false.
            var resp = await _client.PostAsync<Document>("/V1/Document/Save", document);
            return await GetDocumentAsync(resp.Id, false)   ;
        }

        public async Task<Document> SaveAsync(Document document)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            // document.Id is read before any request, so a null document throws a
            // NullReferenceException. The same document is then sent as the PUT body.
            qsBuilder.Add("id", document.Id.ToString());
            var resp = await _client.PutAsync<Document>($"/V1/Document/Save?{qsBuilder}", document);
            return await GetDocumentAsync(resp.Id, false);
        }

        public async Task<List<Document>> GetListAsync(
            bool includeDocumentProductLines,
            bool includeItems,
            System.Guid? companyId = null,
            EDocumentType? type = null,
            EDocumentStatus? status = null,
            System.DateTime? dateFrom = null,
            System.DateTime? dateTo = null,
            string searchTerm = null,
            int? noPerPage = null,
            int? pageNo = null)
        {
            // Unlike the container search, every key is always added. An unset nullable goes
            // through ToString as an empty string, and a null string adds the key with no value,
            // so the server sees "companyId=" instead of no companyId.
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            qsBuilder.Add("includeDocumentProductLines", includeDocumentProductLines.ToString());
            qsBuilder.Add("includeItems", includeItems.ToString());
            qsBuilder.Add("companyId", companyId.ToString());
            qsBuilder.Add("type", type.ToString());
            qsBuilder.Add("status", status.ToString());
            // Dates use the "s" sortable format, which does not depend on culture and drops
            // fractions of a second and any time zone.
            qsBuilder.Add("dateFrom", dateFrom?.ToString("s"));
            qsBuilder.Add("dateTo", dateTo?.ToString("s"));
            qsBuilder.Add("searchTerm", searchTerm);
            // pageNo comes before noPerPage, so with pageNo 2 and noPerPage 50 the query ends
            // "pageNo=2&noPerPage=50".
            qsBuilder.Add("pageNo", pageNo?.ToString());
            qsBuilder.Add("noPerPage", noPerPage?.ToString());

            return await _client.GetAsync<List<Document>>($"/v1/document?{qsBuilder}");
        }

        public async Task<FileAttachment> DocumentPrintAsync(System.Guid id, EDocumentPrint printType, string customFormatName)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            qsBuilder.Add("printType", printType.ToString());
            // A null customFormatName still sends the key, with an empty value.
            qsBuilder.Add("customFormatName", customFormatName);
            return await _client.PostAsync<FileAttachment>($"/V1/Document/{id}/Print?{qsBuilder}");
        }

        public async Task<FileAttachment> DocumentPrintManyAsync(List<System.Guid> ids, EDocumentPrint printType, string customFormatName)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            qsBuilder.Add("printType", printType.ToString());
            qsBuilder.Add("customFormatName", customFormatName);
            // Works like DocumentPrintAsync, but the ids go in the body and one FileAttachment
            // comes back for all of them.
            return await _client.PostAsync<FileAttachment, List<System.Guid>>($"/V1/Document/PrintMany?{qsBuilder}", ids);
        }

        public async Task<ListProcessingResult<DocumentProductLine>> PackItem(System.Guid documentId, System.Guid documentProductLineId, int? qty, string serialNo = null)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            qsBuilder.Add("documentProductLineId", documentProductLineId.ToString());
            // A null qty or serialNo still sends its key with an empty value.
            qsBuilder.Add("qty", qty?.ToString());
            qsBuilder.Add("serialNo", serialNo);
            return await _client.PostAsync<ListProcessingResult<DocumentProductLine>>($"/V1/Document/{documentId}/PackItem?{qsBuilder}");
        }

        public async Task<DocumentAllocationResult> AllocateDocument(System.Guid id, bool allowPartialAllocation)
        {
            // allowPartialAllocation is a path segment, written "True" or "False" by
            // bool.ToString.
            return await _client.PostAsync<DocumentAllocationResult>($"/V1/Document/{id}/AutoAllocate/{allowPartialAllocation}");
        }

        public async Task<List<DocumentAllocationResult>> AllocateDocuments(List<System.Guid> ids, bool allowPartialAllocation)
        {
            return await _client.PostAsync<List<DocumentAllocationResult>, List<System.Guid>>($"/V1/Document/AutoAllocate/{allowPartialAllocation}", ids);
        }
    }
}
