namespace Clients.SailPlay.ResponceContent
{
    using Clients.SailPlay.Base;
    using Newtonsoft.Json;
    using Clients.SailPlay.Models;


    public class PurchaseResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("purchase")]
        public PurchaseData Purchase { get; set; }

        [JsonProperty("cart")]
        public PurchaseCart Cart { get; set; }
    }
}
