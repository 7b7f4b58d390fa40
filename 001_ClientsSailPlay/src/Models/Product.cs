namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;

    public class Product
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }

        [JsonProperty("price")]
        public decimal Price { get; set; }

        [JsonProperty("quantity")]
        public decimal Quantity { get; set; }

        [JsonProperty("discount_points")]
        public decimal? DiscountPoints { get; set; }

        /// <summary>
        /// Пояснение: чек предоставила программа, скидка в рублях относится к цене со скидкой,
        /// если дали скидку кэшем, то клиентская 151₽ скидка, известно, что цена была 300,
        /// получается, что мин.цена = 149₽
        /// </summary>
        [JsonProperty("min_price", NullValueHandling = NullValueHandling.Ignore)]
        public decimal? MinPrice { get; set; }

        [JsonIgnore]
        public int? ParentPositionNum { get; set; }

        [JsonProperty("parent_position_num", NullValueHandling = NullValueHandling.Ignore)]
        public string ParentPositionNumStr
        {
            get
            {
                return ParentPositionNum?.ToString();
            }
        }

        [JsonIgnore]
        public bool? IsModifer { get; set; }

        [JsonProperty("is_modifer", NullValueHandling = NullValueHandling.Ignore)]
        public string IsModiferStr
        {
            get
            {
                return IsModifer == true ? "1" : (IsModifer == false ? "0" : null);
            }
        }

        [JsonIgnore]
        public int Id { get; set; }
    }
}
