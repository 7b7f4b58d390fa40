/*
 * Maps a calculation response: the applied and possible marketing actions, the cart and the
 * recommendations. GetGifts turns the possible actions into gifts. It flattens each action's
 * rewards, keeps rewards with at least one SKU, and makes one Gift per SKU priced at that reward's
 * GiftPrice. Both overloads catch exceptions while building the query, log them with Serilog and
 * return an empty sequence.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Newtonsoft.Json;

    using Serilog;

    using global::Clients.SailPlay.Base;
    using global::Clients.SailPlay.Models;


    public class CalcResponceContent : BaseSailPlayResponceContent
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


        /// <summary>
        /// Example: one action whose rewards have Skus [a, b] and [] yields two gifts, a and b,
        /// both priced at the first reward's GiftPrice. The reward with no SKUs is dropped. Null
        /// actions, null reward lists and null rewards are skipped.
        /// </summary>
        public IEnumerable<Gift> GetGifts()
        {
            try
            {
                // A null list gives an empty sequence rather than null, so callers can enumerate
                // the result directly.
                if (PossibleMarketingActions == null)
                {
                    return Enumerable.Empty<Gift>();
                }

                // The query is lazy, so the filtering and projection run only when the caller
                // enumerates the result.
                return PossibleMarketingActions
                    .Where(item => item != null)
                    .SelectMany(item => item.Rewards ?? Enumerable.Empty<Reward>())
                    .Where(item => item != null)
                    .Where(item => item.Skus != null)
                    .Where(item => item.Skus.Any())
                    .SelectMany(GetGifts);
            }
            catch(Exception ex)
            {
                Log.Error(ex, ex.Message);

                return Enumerable.Empty<Gift>();
            }

        }

        /// <summary>
        /// Maps each SKU of one reward to a Gift carrying that reward's GiftPrice.
        /// </summary>
        private IEnumerable<Gift> GetGifts(Reward reward)
        {
            try
            {
                if (reward == null)
                {
                    return Enumerable.Empty<Gift>();
                }

                if (reward.Skus == null)
                {
                    return Enumerable.Empty<Gift>();
                }

                // The projection is lazy, and duplicate SKUs give duplicate gifts.
                return reward.Skus.Select(
                    sku => new Gift()
                    {
                        Sku = sku,
                        Price = reward.GiftPrice
                    });
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);

                return Enumerable.Empty<Gift>();
            }
        }
    }
}
