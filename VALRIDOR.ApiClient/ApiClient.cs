using System.Net.Http;
using System.Net.Http.Headers;

namespace VALRIDOR.ApiClient
{
    /// <summary>
    /// A BaseApiClient that sends the bearer token with every request.
    /// </summary>
    public class ApiClient : BaseApiClient
    {
        private readonly string Token;

        public ApiClient(HttpClient client, string token, string baseUrl) : base(client, baseUrl)
        {
            this.Token = token;
        }

		protected override void OnBuildRequest(HttpRequestMessage request)
		{
			// No header at all while there is no token, as for the login call itself.
			if(!string.IsNullOrEmpty(Token))
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token);
		}
    }
}
