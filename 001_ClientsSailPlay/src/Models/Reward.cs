/*
 * Describes one reward of a marketing action: its type string, its gift price, and a read-only
 * list of product Guids from skus.
 */
namespace Clients.SailPlay.Models
{
    using System;
    using System.Collections.ObjectModel;

    using Newtonsoft.Json;

    public class Reward
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("gift_price")]
        public decimal GiftPrice { get; set; }

        [JsonProperty("skus")]
        public ReadOnlyCollection<Guid> Skus { get; set; }
    }
}
