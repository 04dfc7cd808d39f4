/*
 * Checks ApiClient against a fake HttpMessageHandler that returns one fixed status and body and
 * keeps the request it was sent. The tests confirm how the base URL and a relative path are joined
 * and when a bearer header is sent. They also confirm how failures become exceptions: a 500 body's
 * Message and InnerException.Message are unpacked into the exception and its inner exception,
 * while a 4xx gives "code: reason" with the raw body as the inner message.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VALRIDOR.ApiClient;
using Xunit;

namespace MobileScanner.Tests
{
    public class ApiClientTests
    {
        /// <summary>Plays the server: answers every request with one status and body, and keeps the request.</summary>
        class ReplyHandler : HttpMessageHandler
        {
            readonly HttpStatusCode status;
            readonly string body;
            /// <summary>
            /// Overwritten on every send, so after several calls it holds only the last request;
            /// the second half of SendsBearerTokenAndReadsBody relies on that.
            /// </summary>
            public HttpRequestMessage Request;

            public ReplyHandler(HttpStatusCode status, string body)
            {
                this.status = status;
                this.body = body;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body) });
            }
        }

        [Fact]
        public async Task SendsBearerTokenAndReadsBody()
        {
            var handler = new ReplyHandler(HttpStatusCode.OK, "{\"Name\":\"Acme\"}");
            var client = new ApiClient(new HttpClient(handler), "tok123", "http://wms/api/");

            var result = await client.GetAsync<GardaRen.ApiModels.Wms.WmsCompany>("/V1/WmsCompany/1");

            Assert.Equal("Acme", result.Name);
            // The base URL ends with a slash and the path begins with one, yet the expected URI
            // has a single slash between them.
            Assert.Equal("http://wms/api/V1/WmsCompany/1", handler.Request.RequestUri.ToString());
            Assert.Equal("Bearer tok123", handler.Request.Headers.Authorization.ToString());

            // The same handler is given an empty token; the request must then carry no
            // Authorization header at all, rather than an empty bearer value.
            await new ApiClient(new HttpClient(handler), "", "http://wms").PostAsync("x");
            Assert.Null(handler.Request.Headers.Authorization);
        }

        [Fact]
        public async Task ServerErrorBecomesServiceMessage()
        {
            var handler = new ReplyHandler(HttpStatusCode.InternalServerError, "{\"Message\":\"Nothing left to pack.\",\"InnerException\":{\"Message\":\"line 7\"}}");
            var client = new ApiClient(new HttpClient(handler), "t", "http://wms");

            var typed = await Assert.ThrowsAsync<Exception>(() => client.GetAsync<bool>("a"));
            Assert.Equal("Nothing left to pack.", typed.Message);
            Assert.Equal("line 7", typed.InnerException.Message);

            // Both the generic and the non-generic calls are checked, because each is expected to
            // map an error response the same way.
            var untyped = await Assert.ThrowsAsync<Exception>(() => client.PutAsync("a"));
            Assert.Equal("Nothing left to pack.", untyped.Message);
        }

        [Fact]
        public async Task ClientErrorGivesStatusAndReason()
        {
            var handler = new ReplyHandler(HttpStatusCode.NotFound, "no such barcode");
            var client = new ApiClient(new HttpClient(handler), "t", "http://wms");

            var typed = await Assert.ThrowsAsync<Exception>(() => client.GetAsync<bool>("a"));
            Assert.Equal("404: Not Found", typed.Message);
            Assert.Equal("no such barcode", typed.InnerException.Message);

            var untyped = await Assert.ThrowsAsync<Exception>(() => client.DeleteAsync("a"));
            Assert.Equal("404: Not Found", untyped.Message);
        }
    }
}
