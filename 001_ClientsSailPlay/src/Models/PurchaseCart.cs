namespace Clients.SailPlay.Models
{
    using System.Collections.ObjectModel;

    using Newtonsoft.Json;

    public class PurchaseCart
    {
        [JsonProperty("marketing_actions_applied")]
        public ReadOnlyCollection<MarketingAction> MarketingActionsApplied { get; set; }

        /// <summary>
        /// Возможные действия. Если массив пустой, возможностей нет. Если есть — то user_can_apply показывает, может ли он их применить, или это просто рекомендация
        /// </summary>
        [JsonProperty("possible_marketing_actions")]
        public ReadOnlyCollection<MarketingAction> PossibleMarketingActions { get; set; }

        [JsonProperty("cart")]
        public CartData Cart { get; set; }

        [JsonProperty("recommendations")]
        public ReadOnlyCollection<string> Recommendations { get; set; }
    }
}
