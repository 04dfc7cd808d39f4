/*
 * Drives the whole app through Phone and reads the rendered screen text after each step. The tests
 * check start-up without a token, which opens the login page. They check login, which checks the
 * application URL, then the user name, then the password before it accepts the right password.
 * They also check that a login survives a restart, that cancelling logout keeps the session, and
 * that a token expiring later today counts as expired.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace MobileScanner.Tests
{
    /// <summary>Start, login and logout, driven as the user does.</summary>
    [Collection("App")]
    public class DeviceTests
    {
        [Fact]
        public async Task StartWithoutTokenOpensLogin()
        {
            await using var phone = await Phone.StartAsync(loggedIn: false);
            phone.Shows("M-System Log In", "[5] Login");
        }

        [Fact]
        public async Task LoginRefusesEmptyFieldsAndWrongPasswordThenSurvivesRestart()
        {
            await using var phone = await Phone.StartAsync(loggedIn: false);
            phone.Shows("switch: on");
            phone.Do("toggle switch", "tap Login");
            phone.Shows("You must specify an Application Id.");
            phone.Do("tap OK", "type Application URL: localhost", "tap Login");
            phone.Shows("You must specify a User Name.");
            phone.Do("tap OK", "type Username: alice", "tap Login");
            phone.Shows("You must specify a Password.");
            phone.Do("tap OK", "type Password: nope", "tap Login");
            phone.Shows("cannot log in");
            phone.Do("tap OK", "type Password: alice123", "tap Login");
            phone.Shows("== M-System ==", "alice", "[1] Goods Receipt");

            phone.Restart();
            phone.Shows("== M-System ==", "alice");
        }

        [Fact]
        public async Task LogoutCancelKeepsUserOkAsksForLogin()
        {
            await using var phone = await Phone.StartAsync();
            phone.Do("tap Logout", "tap Cancel");
            phone.Shows("== M-System ==", "alice");
            phone.Do("tap Logout", "tap OK");
            phone.Shows("M-System Log In");
        }

        [Fact]
        public async Task TokenExpiringTodayCountsAsExpired()
        {
            // Expiry at 23:59 today still opens the login page, while 01:00 tomorrow keeps the
            // user logged in, so only the date of expiry decides.
            await using (var today = await Phone.StartAsync(tokenExpires: DateTime.Today.AddHours(23).AddMinutes(59)))
                today.Shows("M-System Log In");
            await using (var tomorrow = await Phone.StartAsync(tokenExpires: DateTime.Today.AddDays(1).AddHours(1)))
                tomorrow.Shows("== M-System ==", "alice");
        }
    }
}
