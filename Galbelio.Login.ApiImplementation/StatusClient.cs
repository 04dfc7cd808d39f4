/*
 * Checks whether the remote service answers a status ping, using one API client built at
 * construction from the given connection, token and base address.
 */
using VALRIDOR.ApiClient;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galbelio.Login.ApiImplementation
{
  public class StatusClient
  {
    private readonly ApiClient Client;
    public StatusClient(HttpClient client, string token, string url)
    {
      Client = new ApiClient(client, token, url);
    }

    public async Task<bool> PingAsync()
    {
      try
      {
        return await Client.GetAsync<bool>("Api/Status/Ping");
      }
      catch
      {
        // Any exception is reported as false, so callers never see an error.
        return false;
      }
    }
  }
}
