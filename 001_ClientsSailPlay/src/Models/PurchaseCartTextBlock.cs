/*
 * Pairs a marketing action with a string value, both read from JSON.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;

    public class PurchaseCartTextBlock
    {
        [JsonProperty("marketing_action")]
        public MarketingAction MarketingAction { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
