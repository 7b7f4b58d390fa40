using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Идентификатор пользователя.
    /// </summary>
    public enum UserIdParam
    {
        /// <summary>
        /// Телефон пользователя.
        /// </summary>
        [EnumMember(Value = "user_phone")]
        UserPhone,

        /// <summary>
        /// Электронная почта пользователя.
        /// </summary>
        [EnumMember(Value = "email")]
        Email,

        /// <summary>
        /// Идентификатор пользователя во внешней системе.
        /// </summary>
        [EnumMember(Value = "origin_user_id")]
        OriginUserId
    }
}
