// Stand-in for the SailPlay API: the demo store department, read from Department.json beside the server.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.SailPlay
{
    public class Department
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("pin_code")]
        public string PinCode { get; set; }

        [JsonProperty("points_rate")]
        public decimal PointsRate { get; set; }

        [JsonProperty("marketing_actions")]
        public List<MarketingActionData> MarketingActions { get; set; }

        [JsonProperty("promocodes")]
        public List<PromocodeData> Promocodes { get; set; }

        public static Department Load(string path = null)
        {
            path ??= Path.Combine(Path.GetDirectoryName(typeof(Department).Assembly.Location), "Department.json");
            return JsonConvert.DeserializeObject<Department>(File.ReadAllText(path));
        }
    }

    public class MarketingActionData
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("client_msg")]
        public string ClientMsg { get; set; }

        /// <summary>The cart total from which the action applies.</summary>
        [JsonProperty("cart_total")]
        public decimal CartTotal { get; set; }

        [JsonProperty("discount_percent")]
        public decimal DiscountPercent { get; set; }

        /// <summary>How many purchases of one user may use the action.</summary>
        [JsonProperty("limit")]
        public int Limit { get; set; }

        /// <summary>Gift rewards, as the API writes them.</summary>
        [JsonProperty("rewards")]
        public JArray Rewards { get; set; }
    }

    public class PromocodeData
    {
        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("group")]
        public string Group { get; set; }

        [JsonProperty("marketing_action_ids")]
        public List<int> MarketingActionIds { get; set; }
    }
}
