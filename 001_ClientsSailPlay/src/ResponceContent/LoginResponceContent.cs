/*
 * The login response, carrying a token string and an enabled flag from the JSON fields token and
 * enabled.
 */
namespace Clients.SailPlay.ResponceContent
{
    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;


    public class LoginResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; }
    }
}
