/*
 * A product reference for a cart position, carrying only a string sku.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;

    public class PositionProduct : BaseSailPlayModel
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }
    }
}
