/*
 * Loads, saves, lists and searches products through the WMS API, and stores or removes a product's
 * scan data. Each call goes through the ApiClient built in the constructor. Listing and search are
 * scoped to one company.
 */
using VALRIDOR.ApiClient;
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace Quartermaster.Wms.ApiImplementation
{
    public class ProductClient
    {
        readonly ApiClient Client;

        public ProductClient(HttpClient client, string token, string url)
        {
            Client = new ApiClient(client, token, url);
        }

        public async Task<Product> LoadAsync(Guid id)
        {
            return await Client.GetAsync<Product>($"/V1/Product/{id}");
        }

        public async Task<Product> SaveAsync(Product product)
        {
            return await Client.PostAsync<Product>("/V1/Product", product);
        }

        public async Task<List<Product>> FetchAllAsync(Guid companyId, bool showDeleted = false)
        {
            // This query is built by interpolation, not HttpUtility. Guids and "True" or "False"
            // need no escaping, so showDeleted false sends "showDeleted=False".
            return await Client.GetAsync<List<Product>>($"/V1/Product/Fetchall?companyId={companyId}&showDeleted={showDeleted}");
        }

        public async Task<List<Product>> FindAsync(Guid companyId, string searchTerm)
        {
            var qsBuilder = HttpUtility.ParseQueryString(String.Empty);
            qsBuilder.Add("companyId", companyId.ToString());
            // searchTerm goes through the query collection, so spaces and symbols in it are
            // URL-encoded.
            qsBuilder.Add("searchTerm", searchTerm);
            return await Client.GetAsync<List<Product>>($"/V1/Product/Find?{qsBuilder.ToString()}");
        }

        public async Task<Product> SaveScanDataAsync(Guid id, ProductScanData data)
        {
            return await Client.PostAsync<Product, ProductScanData>($"/V1/Product/{id}/ScanData", data);
        }

        public async Task DeleteScanDataAsync(Guid id)
        {
            // Removes the scan data stored by SaveScanDataAsync for the same product id.
            await Client.DeleteAsync($"/V1/Product/{id}/ScanData");
        }
    }
}
