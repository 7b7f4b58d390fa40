using System.Text.Json;
using Clients.SailPlay.Enums;
using Newtonsoft.Json;

namespace Clients.SailPlay.Base
{
    /// <summary>
    /// Базовая модель данных ответа Sail-Play Api.
    /// </summary>
    public class BaseSailPlayModel
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
