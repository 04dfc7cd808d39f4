/*
 * Fetches an authentication token by posting a username and password to the token endpoint, with
 * an awaitable call and a blocking wrapper over it.
 */
using VALRIDOR.ApiClient;
using Galbelio.Login.ApiModels;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galbelio.Login.ApiImplementation
{
  public class TokenClient
  {
    private HttpClient Client;
    private string Url;

    public TokenClient(HttpClient client, string url)
    {
      Client = client;
      Url = url;
    }

    public async Task<TokenResponseModel> GetTokenAsync(string username, string password)
    {
      return await new ApiClient(Client, "", Url).PostAsync<TokenResponseModel, TokenRequestModel>("/api/token",
        new TokenRequestModel() { UserId = username, Password = password });
    }

    public TokenResponseModel GetToken(string username, string password)
    {
      // Blocks on Result, so failures surface wrapped in an AggregateException.
      return Task.Run(() => { return GetTokenAsync(username, password); }).Result;
    }
  }
}
