using Newtonsoft.Json;
using System;

namespace Clients.SailPlay.Models
{
    public class PurchaseAttributes
    {
        /// <summary>
        /// Способ оплаты — пока не используем, но в теории в будущем можно делить клиентов на лояльных и нелояльных, например, по типу привычного способа оплаты. 
        /// "cash" — наличными; "non_cash" — остальные способы оплаты, имеющие эквивалент.
        /// </summary>
        [JsonProperty("payment_type")]
        public string PaymentType { get; set; }

        /// <summary>
        /// Способ доставки — пригодится в блоч_с_логикой, а пока по факту всегда on_place
        /// "on_place" — на месте; "pickup" — заберу; "delivery" — доставка
        /// </summary>
        [JsonProperty("delivery_type")]
        public string DeliveryType { get; set; }

        /// <summary>
        /// пригодится в блоч_с_логикой (возможно, будет использоваться для старта отсчета экспираций).
        /// </summary>
        [JsonProperty("open_date_time")]
        public DateTime OpenDateTime { get; set; }

        /// <summary>
        /// пригодится в блоч_с_логикой.
        /// </summary>
        [JsonProperty("close_sate_time")]
        public DateTime? CloseDateTime { get; set; }

        /// <summary>
        /// кассира зарегистрировал сотрудник. можно указать _id пользователя, а лучше — id из программы, пригодится, чтобы не занулить его ежедневный индикатор.
        /// </summary>
        [JsonProperty("cashier_id")]
        public Guid? CashierId { get; set; }

        /// <summary>
        /// officiant_id — чек обслуживал сотрудник. можно указать _id пользователя, а лучше — id из программы, пригодится, чтобы не занулить его ежедневный индикатор.
        /// </summary>
        [JsonProperty("waiter_id")]
        public Guid? WaiterId { get; set; }

        /// <summary>
        /// начальный баланс
        /// </summary>
        [JsonProperty("before_total_points")]
        public int? BeforeTotalPoints { get; set; }

        /// <summary>
        /// Хак для случае, когда надо вручную указать, что сумма за блюдо не входит в последующее начисление
        /// </summary>
        [JsonProperty("not_discount", NullValueHandling = NullValueHandling.Ignore)]
        public string NotDiscount { get; set; }

        /// <summary>
        /// время таймаута (в мс).
        /// </summary>
        [JsonProperty("timeout", NullValueHandling = NullValueHandling.Ignore)]
        public string Timeout { get; set; }

        /// <summary>
        /// является ли чек премиальным
        /// </summary>
        [JsonProperty("premium", NullValueHandling = NullValueHandling.Ignore)]
        public string Premium { get; set; }

        /// <summary>
        /// имя системы из которой произошла покупка, например ios / android
        /// </summary>
        [JsonProperty("source", NullValueHandling = NullValueHandling.Ignore)]
        public string Source { get; set; }
    }
}
