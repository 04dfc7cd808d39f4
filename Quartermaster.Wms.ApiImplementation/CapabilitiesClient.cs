/*
 * Fetches the list of system capabilities with a single GET, through an ApiClient built from the
 * supplied HttpClient, token and base URL.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Quartermaster.Wms.ApiImplementation
{
    public class CapabilitiesClient
    {
        private readonly ApiClient _client;
        public CapabilitiesClient(HttpClient client, string token, string url)
        {
            _client = new ApiClient(client, token, url);
        }

        public async Task<List<Capability>> List()
        {
            return await _client.GetAsync<List<Capability>>("V1/System/Capabilities");
        }
    }
}
