/*
 * Wraps the address endpoints of the WMS API. Each method builds a route under V1/Address and
 * passes it to a shared ApiClient, which returns the deserialized result. Lookups use GET, while
 * saving posts the whole address and returns the server's copy.
 */
using System.Threading.Tasks;
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Quartermaster.Wms.ApiImplementation
{
    public class AddressClient
    {
        readonly ApiClient Client;

        public AddressClient(HttpClient client, string token, string url)
        {
            Client = new ApiClient(client, token, url);
        }

        public async Task<List<CollectionDeliveryAddress>> DeliveryAddressesAsync(Guid companyId)
        {
            // The company id goes into the path in the default hyphenated Guid form, which needs
            // no escaping.
            return await Client.GetAsync<List<CollectionDeliveryAddress>>($"V1/Address/DeliveryAddresses/{companyId}");
        }

        public async Task<List<CollectionDeliveryAddress>> WarehouseAddressesAsync()
        {
            return await Client.GetAsync<List<CollectionDeliveryAddress>>($"V1/Address/WarehouseAddresses");
        }

        public async Task<CollectionDeliveryAddress> LoadAsync(Guid id)
        {
            return await Client.GetAsync<CollectionDeliveryAddress>($"V1/Address/Load/{id}");
        }

        public async Task<CollectionDeliveryAddress> SaveAsync(CollectionDeliveryAddress address)
        {
            return await Client.PostAsync<CollectionDeliveryAddress, CollectionDeliveryAddress>($"V1/Address/Save", address);
        }
    }
}
