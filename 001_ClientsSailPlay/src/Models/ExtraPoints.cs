/*
 * Holds one decimal points change, serialized as the JSON field points_delta.
 */
namespace Clients.SailPlay.Models
{
    using Newtonsoft.Json;


    public class ExtraPoints
    {
        [JsonProperty("points_delta")]
        public decimal PointsDelta { get; set; }
    }
}
