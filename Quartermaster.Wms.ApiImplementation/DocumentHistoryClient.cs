/*
 * Reads and writes document history through the WMS API. It can list history items by filter, list
 * the history index of one document, and reprint a document as it stood at a recorded time. It can
 * also save a history snapshot, either from a full document or by an int id. All calls share one
 * ApiClient built in the constructor.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels;
using GardaRen.ApiModels.Wms;
using EDocumentStatus = GardaRen.ApiModels.Wms.EDocumentStatus;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Quartermaster.Wms.ApiImplementation
{
    public class DocumentHistoryClient
    {
        private readonly ApiClient _client;
        public DocumentHistoryClient(HttpClient client, string token, string url)
        {
            _client = new ApiClient(client, token, url);
        }

        public async Task<List<DocumentItemHistory>> ListAsync(
            DateTime? dateFrom = null,
            DateTime? dateTo = null,
            EDocumentType? type = null,
            EDocumentStatus? status = null,
            int? originId = null)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            // The parameters dateFrom and dateTo are sent under the keys fromDate and toDate.
            // Every key is sent even when its value is unset, arriving with an empty value.
            qsBuilder.Add("fromDate", dateFrom?.ToString("s"));
            qsBuilder.Add("toDate", dateTo?.ToString("s"));
            qsBuilder.Add("type", type.ToString());
            qsBuilder.Add("status", status.ToString());
            qsBuilder.Add("originId", originId.ToString());
            
            return await _client.GetAsync<List<DocumentItemHistory>>($"/V1/DocumentHistory/List?{qsBuilder}");
        }

        public async Task<List<DocumentItemHistoryIndex>> HistoryIndexAsync(System.Guid id)
        {
            return await _client.GetAsync<List<DocumentItemHistoryIndex>>($"/V1/DocumentHistory/{id.ToString()}/HistoryIndex");
        }

        public async Task<FileAttachment> ReprintDocumentFromHistoryAsync(System.Guid id, DateTime historyTimeStamp)
        {
            var qsBuilder = HttpUtility.ParseQueryString(string.Empty);
            // The "s" format drops fractions of a second, so the timestamp reaches the server to
            // whole-second precision.
            qsBuilder.Add("historyTimeStamp", $"{historyTimeStamp:s}");
            return await _client.GetAsync<FileAttachment>($"/V1/DocumentHistory/{id.ToString()}/ReprintFromHistory?{qsBuilder}");
        }

        public async Task SaveDocumentHistory(Document doc)
        {
            await _client.PostAsync<Document>($"/V1/DocumentHistory/SaveDocumentHistory", doc);
        }

        public async Task SaveDocumentHistory(int id)
        {
            await _client.PostAsync($"/V1/DocumentHistory/{id}/SaveDocumentHistory");
        }
    }
}
