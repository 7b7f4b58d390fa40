using Clients.SailPlay.Base;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace Clients.SailPlay.Models
{
    public class MarketingAction : BaseSailPlayModel
    {
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Если клиентская — то показывается кассиру и пользователю. Если сервисная — только кассиру
        /// </summary>
        [JsonProperty("client_msg")]
        public string ClientMsg { get; set; }

        /// <summary>
        /// Текст для механик типа «партнерка» — его клиент получает
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Если клиентская — то показывается кассиру и пользователю. Если сервисная — только кассиру
        /// </summary>
        [JsonProperty("service_msg")]
        public string ServiceMsg { get; set; }

        [JsonProperty("rewards")]
        public ReadOnlyCollection<Reward> Rewards { get; set; }

        [JsonProperty("attributes")]
        public ReadOnlyDictionary<string, string> Attributes { get;set; }
            
        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("till_date")]
        public DateTimeOffset TillDate { get; set; }

        /// <summary>
        /// Остаток использования механики в чеках
        /// </summary>
        [JsonProperty("remaining_count")]
        public decimal? RemainingCount { get; set; }

        /// <summary>
        /// Остаток использования механики в количестве позиций
        /// </summary>
        [JsonProperty("remaining_quantity")]
        public decimal? RemainingQuantity { get; set; }

        /// <summary>
        /// Остаток скидки в рублях
        /// </summary>
        [JsonProperty("remaining_discount")]
        public decimal? RemainingDiscount { get; set; }
    }
}
