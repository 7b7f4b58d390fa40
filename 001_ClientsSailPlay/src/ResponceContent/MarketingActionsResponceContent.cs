namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;

    using Newtonsoft.Json;

    using Clients.SailPlay.Base;
    using Clients.SailPlay.Models;


    public class MarketingActionsResponceContent : BaseSailPlayResponceContent
    {
        [JsonProperty("marketing_actions")]
        public ReadOnlyCollection<MarketingAction> MarketingActions { get; set; }
    }
}
