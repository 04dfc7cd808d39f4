/*
 * Starts a new Server, points the app's data folder at a new temporary directory and rewrites the
 * app's login and WMS URLs to that server. For a logged-in start it fetches a real token and
 * writes it, with the connection settings, into the properties file before the app starts, so the
 * app finds a saved session. Restart then starts the app on a Handheld. Tests drive it with text
 * commands through Do and check Screen with Shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Galbelio.Login.ApiImplementation;
using MobileScanner.Device;
using VALRIDOR.Utilities;
using Xunit;

namespace MobileScanner.Tests
{
    /// <summary>The app hosted in-process on the device's platform pieces, against a fresh server.</summary>
    public sealed class Phone : IAsyncDisposable
    {
        public Server Server;
        public Handheld Handheld;
        public string Screen;

        public static async Task<Phone> StartAsync(bool loggedIn = true, DateTime? tokenExpires = null)
        {
            var phone = new Phone { Server = await Server.StartAsync() };
            // A new folder for each phone keeps saved properties from passing from one test to the
            // next; Restart reuses the same folder.
            DevicePlatform.DataFolder = Path.Combine(Path.GetTempPath(), "MobileScanner.Tests", Guid.NewGuid().ToString("N"));
            App.LocalLoginUrl = phone.Server.LoginUrl.Replace("http://localhost", "%%BASEURL%%");
            App.LocalQuartermasterUrl = phone.Server.WmsUrl.Replace("http://localhost", "%%BASEURL%%");
            if (loggedIn)
            {
                var token = await new TokenClient(phone.Server.Http, phone.Server.LoginUrl).GetTokenAsync("alice", "alice123");
                // An overridden expiry is written only to the device's properties file; the server
                // still holds the token it issued.
                token.Expires = tokenExpires ?? token.Expires;
                await new PropertiesFile().SerializePropertiesAsync(new Dictionary<string, object>
                {
                    ["Token"] = token.ToXmlString(), ["ApplicationUrl"] = "localhost", ["SecureConnection"] = "False", ["LoginUserName"] = "alice"
                });
            }
            phone.Restart();
            return phone;
        }

        /// <summary>Starts the app anew on the same data folder, as after switching the handheld off and on.</summary>
        public void Restart()
        {
            // Sleep is sent on the old app's loop, and the loop is drained before a new Handheld
            // starts. On the first start Handheld is null and both lines are skipped.
            Handheld?.Loop.Invoke(() => Handheld.App.SendSleep());
            Handheld?.Loop.WaitIdle();
            Handheld = new Handheld().Start(() => new App());
            Screen = Handheld.Screen();
        }

        /// <summary>Runs the commands one by one; the screen after the last is kept and returned.</summary>
        public string Do(params string[] commands)
        {
            // Screen is updated after every command, so a failing Shows after Do sees only the
            // final screen.
            foreach (var command in commands)
                Screen = Handheld.Do(command);
            return Screen;
        }

        public void Shows(params string[] texts)
        {
            // Each text only has to appear somewhere in the screen; neither order nor position is
            // checked.
            foreach (var text in texts)
                Assert.Contains(text, Screen);
        }

        public async ValueTask DisposeAsync() => await Server.DisposeAsync();
    }
}
