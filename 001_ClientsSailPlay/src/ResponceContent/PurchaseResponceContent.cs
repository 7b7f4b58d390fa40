/*
 * A purchase response that combines the purchase record (PurchaseData) with the cart evaluation
 * (PurchaseCart) of applied and possible marketing actions.
 */
namespace Clients.SailPlay.ResponceContent
{
    using global::Clients.SailPlay.Base;
    using Newtonsoft.Json;
    using global::Clients.SailPlay.Models;


    public class PurchaseResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("purchase")]
        public PurchaseData Purchase { get; set; }

        [JsonProperty("cart")]
        public PurchaseCart Cart { get; set; }
    }
}
