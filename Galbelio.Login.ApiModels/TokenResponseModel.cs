/*
 * Pairs an access token with its subject, user name and expiry time.
 */
using System;

namespace Galbelio.Login.ApiModels
{
    public class TokenResponseModel
    {
        public string Sub { get; set; }
        public string UserName { get; set; }
        public string AccessToken { get; set; }
        public DateTime Expires { get; set; }
    }
}
