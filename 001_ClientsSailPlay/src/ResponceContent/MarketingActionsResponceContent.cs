/*
 * A response holding a read-only list of MarketingAction objects under marketing_actions; the list
 * is left null if the field is absent.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;

    using Newtonsoft.Json;

    using global::Clients.SailPlay.Base;
    using global::Clients.SailPlay.Models;


    public class MarketingActionsResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("marketing_actions")]
        public ReadOnlyCollection<MarketingAction> MarketingActions { get; set; }
    }
}
