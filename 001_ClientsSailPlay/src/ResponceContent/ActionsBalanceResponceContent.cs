/*
 * A response listing marketing actions under marketing_actions_info, with their remaining counts,
 * quantities and discounts.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.ObjectModel;


    public class ActionsBalanceResponceContent : Base.BaseSailPlayResponceContent
    {
        [Newtonsoft.Json.JsonProperty("marketing_actions_info")]
        public ReadOnlyCollection<Models.MarketingAction> MarketingActionInfo { get; set; }
    }
}
