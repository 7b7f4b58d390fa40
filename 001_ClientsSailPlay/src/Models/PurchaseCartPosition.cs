namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;


    public class PurchaseCartPosition // Если заполнить больше атрибутов, то и механики начислений будут доступнее. 
                                      // Больше атрибутов, значит что клиенту можно предлагать к этой покупке, просто больше фильтров.
    {
        [JsonProperty("positions_count")]
        public int PositionsCount { get; set; }

        [JsonProperty("category")]
        public PositionCategory Category { get; set; }

        [JsonProperty("product")]
        public PositionProduct Product { get; set; }

        [JsonProperty("employee_id")]
        public string EmployeeId { get; set; }

        /// <summary>
        /// Офигенная максимальная скидка для позиции, которую можно использовать в кэше
        /// </summary>
        [JsonProperty("discount_points_max")]
        public decimal DiscountPointsMax { get; set; }

        /// <summary>
        /// Старая цена за что-то
        /// </summary>
        [JsonProperty("price")]
        public decimal Price { get; set; }

        /// <summary>
        /// Кейс «коробка из трёх позиций», в таком случае price неизменным нужно спускать на каждую позицию (но сумма будет та же).
        /// </summary>
        [JsonProperty("new_price")]
        public decimal NewPrice { get; set; }

        /// <summary>
        /// чтобы увидеть, что бонус к конкретной позиции — нужно в каждой позиции указывать num — positions_count
        /// </summary>
        [JsonProperty("num")]
        public int Num { get; set; }

        /// <summary>
        /// Количество
        /// </summary>
        [JsonProperty("quantity")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// Сколько баллов дают за 1₽. (если из базы пришло ноль и клиенту показывается range, то тогда возвращаем конкретику rate..4rate)
        /// </summary>
        [JsonProperty("points_rate")]
        public decimal PointsRate { get; set; }

        /// <summary>
        /// Возможная скидка в баллах
        /// </summary>
        [JsonProperty("discount_points")]
        public decimal DiscountPoints { get; set; }

        /// <summary>
        /// Чистые итоговые баллы
        /// </summary>
        [JsonProperty("points")]
        public decimal Points { get; set; }
    }
}
