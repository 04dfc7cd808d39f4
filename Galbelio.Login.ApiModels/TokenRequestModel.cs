/*
 * Holds the user ID and password submitted when requesting a token.
 */
namespace Galbelio.Login.ApiModels
{
    public class TokenRequestModel
    {
        public string UserId { get; set; }
        public string Password { get; set; }
    }
}
