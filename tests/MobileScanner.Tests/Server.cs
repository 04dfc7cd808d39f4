/*
 * Starts the stub login and WMS server in-process on two free loopback ports and signs in once, so
 * tests get base URLs, a shared HttpClient and a bearer token. StartAsync must finish before any
 * of these fields is used. DisposeAsync stops and releases the app. AppCollection switches off
 * xUnit parallelism for tests in the "App" collection.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Galbelio.Login.ApiImplementation;
using Microsoft.AspNetCore.Builder;

namespace MobileScanner.Tests
{
    /// <summary>Tests that start servers or share the app's static state run one at a time.</summary>
    [Xunit.CollectionDefinition("App", DisableParallelization = true)]
    public class AppCollection { }

    /// <summary>stubs/WmsServer, freshly seeded, on free loopback ports, with a logged-in token.</summary>
    public sealed class Server : IAsyncDisposable
    {
        public static readonly Guid Acme = new Guid("000000c0-0000-0000-0000-000000000001");

        WebApplication app;
        public string LoginUrl, WmsUrl, Token;
        public readonly HttpClient Http = new HttpClient();

        static int FreePort()
        {
            // Port 0 lets the OS pick any free loopback port; reading LocalEndpoint after Start
            // gives the number chosen.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The listener is stopped so the port is free again when the app binds to it.
            listener.Stop();
            return port;
        }

        public static async Task<Server> StartAsync()
        {
            var server = new Server();
            int loginPort = FreePort(), wmsPort = FreePort();
            // Build receives both ports, so login and WMS listen on separate ports of one app.
            server.app = WmsServer.Server.Build(loginPort, wmsPort);
            await server.app.StartAsync();
            server.LoginUrl = $"http://localhost:{loginPort}";
            server.WmsUrl = $"http://localhost:{wmsPort}/quartermasterwmsapi";
            // Runs only after StartAsync, since the token request needs the login endpoint to be
            // listening.
            server.Token = (await new TokenClient(server.Http, server.LoginUrl).GetTokenAsync("alice", "alice123")).AccessToken;
            return server;
        }

        public async ValueTask DisposeAsync()
        {
            // Stops the hosted app before disposing it, so the listeners close before resources
            // are released.
            await app.StopAsync();
            await app.DisposeAsync();
        }
    }
}
