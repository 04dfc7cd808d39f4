/*
 * Reads and saves company records through an ApiClient built from the given HttpClient, token and
 * base URL. Saving takes two requests: a post, then a fresh load of the record by the id the post
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.Wms;
namespace Quartermaster.Wms.ApiImplementation
{
    public class WmsCompanyClient
    {
        private readonly ApiClient Client;

        public WmsCompanyClient(HttpClient client, string token, string url)
        {
            Client = new ApiClient(client, token, url);
        }

        public async Task<List<WmsCompany>> GetListAsync()
        {
            return await Client.GetAsync<List<WmsCompany>>($"/V1/WmsCompany/GetList");
        }

        public async Task<WmsCompany> LoadAsync(Guid id)
        {
            return await Client.GetAsync<WmsCompany>($"/V1/WmsCompany/{id}");
        }

        public async Task<WmsCompany> SaveAsync(WmsCompany input)
        {
            var saved = await Client.PostAsync<WmsCompany>("/V1/WmsCompany", input);
            // The post's response supplies only the id; the reload returns the record as the
            // server stored it.
            return await LoadAsync(saved.Id);
        }
    }
}
