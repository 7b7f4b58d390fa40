/*
 * Models a user-attributes response whose result groups dish references under three JSON keys with
 * spaces in them: favourite, recommended and bonus dishes. Each entry wraps a ref_type and a
 * comma-separated ref_id. GetSkus splits that ref_id into separate sku strings.
 */
namespace Clients.SailPlay.ResponceContent
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    using Serilog;

    using global::Clients.SailPlay.Base;


    public class UserAttributesResponceContent: BaseSailPlayResponceContent
    {
        [JsonProperty("result")]
        public UserAttributesResult Result { get; set; }
    }

    public class UserAttributesResult
    {
        [JsonProperty("Favourite Dish")]
        public List<UserAttributesResultValue> FavouriteDish { get; set; }

        [JsonProperty("Recommended Dish")]
        public List<UserAttributesResultValue> RecommendedDish { get; set; }

        [JsonProperty("Bonus Dish")]
        public List<UserAttributesResultValue> BonusDish { get; set; }
    }

    public class UserAttributesResultValue
    {
        [JsonProperty("value")]
        public UserAttributesResultValueData Value { get; set; }
    }

    public class UserAttributesResultValueData
    {
        [JsonProperty("ref_type")]
        public string RefType { get; set; }

        [JsonProperty("ref_id")]
        public string RefId { get; set; }

        public IEnumerable<string> GetSkus()
        {
            try
            {
                // Spaces are removed before splitting, so "a, b,c" yields a, b and c. Doubled
                // commas still produce empty entries.
                return RefId.Replace(" ", "").Split(',');
            }
            catch(System.Exception ex)
            {
                // A null RefId throws above; the exception is logged and an empty sequence is
                // returned instead.
                Log.Error(ex, ex.Message);

                return System.Linq.Enumerable.Empty<string>();
            }
        }
    }
}
