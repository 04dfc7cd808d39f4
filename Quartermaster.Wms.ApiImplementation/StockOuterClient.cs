/*
 * Loads a stock outer by id with GET and saves one by POSTing the whole object, returning the
 * server's copy. Both calls use the ApiClient created in the constructor.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.Wms;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Quartermaster.Wms.ApiImplementation
{
    public class StockOuterClient
    {
        readonly ApiClient Client;

        public StockOuterClient(HttpClient client, string token, string url) {
            Client = new ApiClient(client, token, url);
        }

        public async Task<StockOuter> LoadAsync(Guid id)
        {
            return await Client.GetAsync<StockOuter>("/V1/StockOuter/" + id.ToString());
        }

        public async Task<StockOuter> SaveAsync(StockOuter outer)
        {
            return await Client.PostAsync<StockOuter, StockOuter>("/V1/StockOuter", outer);
        }
    }
}
