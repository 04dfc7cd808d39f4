/*
 * Checks whether the WMS API answers a ping.
 */
using VALRIDOR.ApiClient;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Quartermaster.Wms.ApiImplementation
{
    public class StatusClient
    {
        readonly ApiClient Client;

        public StatusClient(HttpClient client, string token, string url)
        {
            Client = new ApiClient(client, token, url);
        }

        public async Task<bool> PingAsync()
        {
            // Any exception is caught and turned into false, so PingAsync never throws. A false
            // result means either a failed call or a server reply of false.
            try
            {
                return await Client.GetAsync<bool>("/Status/Ping");
            } catch { return false; }
        }
    }
}
