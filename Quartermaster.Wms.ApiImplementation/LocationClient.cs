/*
 * Queries warehouse locations through the WMS API: whether a location barcode exists or is empty,
 * and loading a location by Guid or by barcode. All of these are GET requests on one shared
 * ApiClient.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.Wms;
using System.Net.Http;
using System.Threading.Tasks;

namespace Quartermaster.Wms.ApiImplementation
{
    public class LocationClient
    {
        readonly ApiClient Client;

        public LocationClient(HttpClient client, string token, string url)
        {
            Client = new ApiClient(client, token, url);
        }

        public async Task<bool> IsLocationEmpty(string barcode)
        {
            // The barcode is concatenated into the path unencoded and followed by a trailing
            // slash, as in the other barcode routes here.
            return await Client.GetAsync<bool>("/V1/Location/Empty/" + barcode + "/");
        }

        public async Task<bool> Exists(string barcode)
        {
            return await Client.GetAsync<bool>("/V1/Location/Exists/" + barcode + "/");
        }

        public async Task<Location> LoadAsync(System.Guid id)
        {
            return await Client.GetAsync<Location>($"/V1/Location/{id}");
        }

        public async Task<Location> LoadAsync(string barcode)
        {
            return await Client.GetAsync<Location>("/V1/Location/Load/" + barcode + "/");
        }
    }
}
