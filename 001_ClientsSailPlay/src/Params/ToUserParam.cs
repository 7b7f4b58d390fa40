using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Идентификатор пользователя, в которого переносятся данные при слиянии.
    /// </summary>
    public enum ToUserParam
    {
        /// <summary>
        /// Телефон пользователя.
        /// </summary>
        [EnumMember(Value = "to_user_phone")]
        ToUserPhone,

        /// <summary>
        /// Электронная почта пользователя.
        /// </summary>
        [EnumMember(Value = "to_email")]
        ToEmail,

        /// <summary>
        /// Идентификатор пользователя во внешней системе.
        /// </summary>
        [EnumMember(Value = "to_origin_user_id")]
        ToOriginUserId
    }
}
