/*
 * Holds whole-number point counters for a user, nested in UserData.Points: total, confirmed,
 * unconfirmed, spent and spent_extra.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;


    public class UserPoints
    {
        [JsonProperty("spent_extra")]
        public int SpentExtra { get; set; }

        [JsonProperty("confirmed")]
        public int Confirmed { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("spent")]
        public int Spent { get; set; }

        [JsonProperty("unconfirmed")]
        public int Unconfirmed { get; set; }
    }
}
