/*
 * Describes one purchase as the JSON reports it, and is reached through
 * PurchaseResponceContent.Purchase. It holds a completion flag, an optional completion date, the
 * order number, the store department, the user id, the purchase date, the total price and the
 * resulting points change.
 */
namespace Clients.SailPlay.Models
{
    using System;
    using Newtonsoft.Json;
    using global::Clients.SailPlay.Base;


    public class PurchaseData: BaseSailPlayModel
    {
        [JsonProperty("is_completed")]
        public bool IsCompleted { get; set; }

        [JsonProperty("store_department_id")]
        public string StoreDepartmentId { get; set; }

        /// <summary>
        /// Nullable, so a missing or null completed_date deserializes to null without error.
        /// </summary>
        [JsonProperty("completed_date")]
        public DateTimeOffset? CompletedDate { get; set; }

        [JsonProperty("order_num")]
        public string OrderNum { get; set; }

        [JsonProperty("points_delta")]
        public decimal PointsDelta { get; set; }

        [JsonProperty("public_key")]
        public string PublicKey { get; set; }

        [JsonProperty("user_id")]
        public string UserId { get; set; }

        [JsonProperty("purchase_date")]
        public DateTimeOffset PurchaseDate { get; set; }

        [JsonProperty("clerk_pin")]
        public string ClerkPin { get; set; }
        
        [JsonProperty("price")]
        public decimal Price { get; set; }
    }
}
