/*
 * Fetches stock overview lines from the WMS API. Lines are either filtered by a parameters object
 * sent as the body of a POST, or fetched for one document product line with a GET.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Quartermaster.Wms.ApiImplementation
{
    public class StockOverviewClient
    {
        readonly ApiClient Client;

        public StockOverviewClient(HttpClient client, string token, string url)
        {
            Client = new ApiClient(client, token, url);
        }

        public async Task<List<StockOverviewLineItem>> List(StockOverviewParameters parameters)
        {
            // The filters travel in the request body, not in a query string, which is why this
            // read uses POST.
            return await Client.PostAsync<List<StockOverviewLineItem>, StockOverviewParameters>("/V1/StockOverview", parameters);
        }

        public async Task<List<StockOverviewLineItem>> ForDocumentProductLine(Guid documentProductLineId)
        {
            return await Client.GetAsync<List<StockOverviewLineItem>>($"/V1/StockOverview/DocumentProductLine/{documentProductLineId}");
        }
    }
}
