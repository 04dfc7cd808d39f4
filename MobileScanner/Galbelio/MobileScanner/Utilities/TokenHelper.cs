/*
 * Restores a saved session token from the app's persisted properties and reports its user name,
 * access token and validity. The constructor reads the XML stored under "Token" once, and later
 * calls use that object. CheckToken deletes the stored entry when the token has run out but does
 * not clear the field.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using VALRIDOR.Utilities;
using Galbelio.Login.ApiModels;

namespace Galbelio.MobileScanner.Utilities
{
    public class TokenHelper
    {
        /// <summary>
        /// Stays null when nothing was stored under "Token".
        /// </summary>
        public TokenResponseModel sessionToken;

        public TokenHelper()
        {
            // Load the sessionToken if one is saved.
            if (Application.Current.Properties.ContainsKey("Token"))
            {
                sessionToken = Application.Current.Properties["Token"].ToString().ToObjectFromXml<TokenResponseModel>();
            }
        }

        public Task<string> UserName()
        {
            // Gives an empty string instead of null when no token was loaded.
            return Task.FromResult(sessionToken?.UserName ?? "");
        }

        public Task<string> AccessToken()
        {
            return Task.FromResult((sessionToken?.AccessToken ?? ""));
        }

        public async Task<bool> CheckToken()       //A true value is returned if the token is still valid
        {
            bool tokenStillValid;
            try
            {
                if (sessionToken != null)
                {
                    // A token that expires later today also counts as invalid. For example, one
                    // expiring today at 23:00 fails when checked at 09:00.
                    if (sessionToken.Expires < DateTime.Now || sessionToken.Expires.Date == DateTime.Now.Date)
                    {
                        //Clear the old token
                        Application.Current.Properties.Remove("Token");
                        await Application.Current.SavePropertiesAsync();
                        tokenStillValid = false;
                    }
                    else
                    {
                        tokenStillValid = true;
                    }
                }
                else
                {
                    tokenStillValid = false;
                }
            }
            catch (Exception)
            {
                // Any failure, including while saving the properties, counts as an invalid token.
                tokenStillValid = false;
            }

            return tokenStillValid;
        }
    }
}
