using System.Text.Json;
using Clients.SailPlay.Enums;
using Newtonsoft.Json;
using RestSharp;

namespace Clients.SailPlay.Base
{
    /// <summary>
    /// Базовый класс для ответов Sail-Play.
    /// </summary>
    public class BaseSailPlayResponceContent
    {
        /// <summary>
        /// Статус ответа.
        /// </summary>
        [JsonProperty("status")]
        public ResponceStatus Status { get; set; }

        /// <summary>
        /// Сообщение при ошибке.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
