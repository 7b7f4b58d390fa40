/*
 * Wraps one attribute value, kept untyped as object, from JSON field value.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;


    public class UserAttribute
    {
        [JsonProperty("value")]
        public object Value { get; set; }
    }
}
