/*
 * A category reference for a cart position, carrying only a string sku.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;


    public class PositionCategory : BaseSailPlayModel
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }
    }
}
