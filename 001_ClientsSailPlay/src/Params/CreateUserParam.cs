using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Параметры для создания пользователя.
    /// </summary>
    public enum CreateUserParam
    {
        /// <summary>
        /// Имя.
        /// </summary>
        [EnumMember(Value = "first_name")]
        FirstName,

        /// <summary>
        /// Фамилия.
        /// </summary>
        [EnumMember(Value = "last_name")]
        LastName,

        /// <summary>
        /// Отчество.
        /// </summary>
        [EnumMember(Value = "middle_name")]
        MiddleName,

        /// <summary>
        /// Дата рождения.
        /// </summary>
        [EnumMember(Value = "birth_date")]
        BirthDate,

        /// <summary>
        /// Пол.
        /// </summary>
        [EnumMember(Value = "sex")]
        Sex
    }
}
