/*
 * Wraps an HttpClient so that callers send GET, POST, PUT and DELETE calls by relative path and
 * get JSON results back. Each public verb method sends through one of the private MakeRequestAsync
 * overloads. Those overloads use BuildRequest to join the base URL and path and to run the
 * OnBuildRequest hook. They then pass the response to HandleResponseAsync, which either
 * deserializes the body or throws. Subclasses change every outgoing request only through
 * OnBuildRequest.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VALRIDOR.ApiClient
{
    public class BaseApiClient
    {
        protected string BaseUrl;
        /// <summary>
        /// Supplied by the caller and used for every send; this class never disposes it.
        /// </summary>
        protected System.Net.Http.HttpClient Client;

        public BaseApiClient(System.Net.Http.HttpClient client, string baseUrl)
        {
            this.Client = client;
            this.BaseUrl = baseUrl.TrimEnd('/');
        }

		#region GET
		public async Task<T> GetAsync<T>(string url)
		{
			return await MakeRequestAsync<T>(System.Net.Http.HttpMethod.Get, url);
		}
		#endregion
		
		#region POST
		public async Task PostAsync(string url)
		{
			await MakeRequestAsync(System.Net.Http.HttpMethod.Post, url);
		}
		
		public async Task<T> PostAsync<T>(string url)
		{
			return await MakeRequestAsync<T>(System.Net.Http.HttpMethod.Post, url);
		}
		
		public async Task<T> PostAsync<T>(string url, T content)
		{
			return await MakeRequestAsync(System.Net.Http.HttpMethod.Post, url, content);
		}
		
		public async Task<TOut> PostAsync<TOut, TIn>(string url, TIn content)
		{
			return await MakeRequestAsync<TOut, TIn>(System.Net.Http.HttpMethod.Post, url, content);
		}
		#endregion
		
		#region PUT
		public async Task PutAsync(string url)
		{
			await this.MakeRequestAsync(System.Net.Http.HttpMethod.Put, url);
		}
		
		public async Task<T> PutAsync<T>(string url)
		{
			return await this.MakeRequestAsync<T>(System.Net.Http.HttpMethod.Put, url);
		}
		
		public async Task<T> PutAsync<T>(string url, T content)
		{
			return await this.MakeRequestAsync(System.Net.Http.HttpMethod.Put, url, content);
		}
		
		public async Task<TOut> PutAsync<TOut, TIn>(string url, TIn content)
		{
			return await MakeRequestAsync<TOut, TIn>(System.Net.Http.HttpMethod.Put, url, content);
		}
		#endregion

		#region DELETE
		public async Task DeleteAsync(string url)
		{
			await MakeRequestAsync(System.Net.Http.HttpMethod.Delete, url);
		}
		
		public async Task<T> DeleteAsync<T>(string url)
		{
			return await MakeRequestAsync<T>(System.Net.Http.HttpMethod.Delete, url);
		}
		
		public async Task<T> DeleteAsync<T>(string url, T content)
		{
			return await MakeRequestAsync(System.Net.Http.HttpMethod.Delete, url, content);
		}
		
		public async Task<TOut> DeleteAsync<TOut, TIn>(string url, TIn content)
		{
			return await MakeRequestAsync<TOut, TIn>(System.Net.Http.HttpMethod.Delete, url, content);
		}
		#endregion

		/// <summary>
		/// Runs on every request before any JSON body is attached and before sending, so an
		/// override can add headers or change the URI but sees no content yet.
		/// </summary>
		protected virtual void OnBuildRequest(System.Net.Http.HttpRequestMessage request)
		{
			
		}
		
		public System.Net.Http.HttpRequestMessage BuildRequest(System.Net.Http.HttpMethod method, string url)
		{
			var request = new System.Net.Http.HttpRequestMessage(
				method, 
				BaseUrl + '/' + url.TrimStart('/')
			);
			
			OnBuildRequest(request);
			
			return request;
		}
		
		private async Task MakeRequestAsync(System.Net.Http.HttpMethod method, string url)
		{
			var response = await Client.SendAsync(BuildRequest(method, url));
			
			await HandleResponseAsync(response);
		}
		
		/// <summary>
		/// Uses T as both the body type and the result type, so the body and the reply must share
		/// one shape.
		/// </summary>
		private async Task<T> MakeRequestAsync<T>(System.Net.Http.HttpMethod method, string url, T content)
		{
			return await MakeRequestAsync<T, T>(method, url, content);
		}
		
		private async Task<T> MakeRequestAsync<T>(System.Net.Http.HttpMethod method, string url)
		{
			var response = await Client.SendAsync(BuildRequest(method, url));

			return await HandleResponseAsync<T>(response);
		}

		private async Task<TOut> MakeRequestAsync<TOut, TIn>(System.Net.Http.HttpMethod method, string url, TIn content)
		{
			var request = BuildRequest(method, url);
			// The body is always sent as JSON text in UTF-8, including a null content, which
			// serializes to "null".
			request.Content = new System.Net.Http.StringContent(JsonConvert.SerializeObject(content), System.Text.Encoding.UTF8, "application/json");

			var response = await Client.SendAsync(request);

			return await HandleResponseAsync<TOut>(response);
		}
		
		/// <summary>
		/// Reads the body first. On success it deserializes the body to T. A 5xx reply is parsed as
		/// a ResponseException and its ToException result is thrown. Any other failure throws an
		/// Exception whose message is "code: reason" and whose inner message is the body, for
		/// example "404: Not Found".
		/// </summary>
		private async Task<T> HandleResponseAsync<T>(System.Net.Http.HttpResponseMessage response)
		{
			var responseContent = await response.Content?.ReadAsStringAsync();
			
			if(response.IsSuccessStatusCode)
				return JsonConvert.DeserializeObject<T>(responseContent);
				
			// The bounds cover 500 through 599 only, so other codes such as 4xx go to the generic
			// Exception below.
			if(response.StatusCode >= System.Net.HttpStatusCode.InternalServerError && 
				(int)response.StatusCode < 600)
			
				throw JsonConvert.DeserializeObject<ResponseException>(responseContent).ToException();
				
			throw new Exception(
				$"{(int)response.StatusCode}: {response.ReasonPhrase}",
				new Exception(await response.Content?.ReadAsStringAsync())
			);
		}
		
		/// <summary>
		/// Gives the same failure handling as the generic version, but it reads the body only when
		/// the call fails. A successful body is ignored.
		/// </summary>
		private async Task HandleResponseAsync(System.Net.Http.HttpResponseMessage response)
        {
			if(!response.IsSuccessStatusCode)
			{
				if(response.StatusCode >= System.Net.HttpStatusCode.InternalServerError && 
					(int)response.StatusCode < 600)
				
					throw JsonConvert.DeserializeObject<ResponseException>(await response.Content?.ReadAsStringAsync()).ToException();
				
				throw new Exception(
					$"{(int)response.StatusCode}: {response.ReasonPhrase}",
					new Exception(await response.Content?.ReadAsStringAsync())
				);
			}
        }
    }
}
