using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Параметры для обновления информации о пользователе.
    /// </summary>
    public enum UpdateUserParam
    {
        /// <summary>
        /// Новый телефон.
        /// </summary>
        [EnumMember(Value = "new_phone")]
        NewPhone,

        /// <summary>
        /// Новая электронная почта.
        /// </summary>
        [EnumMember(Value = "new_email")]
        NewEmail,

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
