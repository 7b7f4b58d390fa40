using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Идентификатор пользователя, из которого переносятся данные при слиянии.
    /// </summary>
    public enum FromUserParam
    {
        /// <summary>
        /// Телефон пользователя.
        /// </summary>
        [EnumMember(Value = "from_user_phone")]
        FromUserPhone,

        /// <summary>
        /// Электронная почта пользователя.
        /// </summary>
        [EnumMember(Value = "from_email")]
        FromEmail,

        /// <summary>
        /// Идентификатор пользователя во внешней системе.
        /// </summary>
        [EnumMember(Value = "from_origin_user_id")]
        FromOriginUserId
    }
}
