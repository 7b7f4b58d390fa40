/*
 * The response to a purchase deletion, echoing the removed purchase's id and order number as
 * strings.
 */
namespace Clients.SailPlay.ResponceContent
{
    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;


    public class DeletedPurchaseResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("order_num")]
        public string OrderNum { get; set; }
    }
}
