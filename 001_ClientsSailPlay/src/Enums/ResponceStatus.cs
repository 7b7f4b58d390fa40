using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Clients.SailPlay.Enums
{
    /// <summary>
    /// Статус ответа.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ResponceStatus
    {
        /// <summary>
        /// Успешно.
        /// </summary>
        [EnumMember(Value = "ok")]
        Ok,

        /// <summary>
        /// Ошибка.
        /// </summary>
        [EnumMember(Value = "error")]
        Error
    }
}
