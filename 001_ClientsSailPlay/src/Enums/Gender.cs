namespace Clients.SailPlay.Enums
{
    /// <summary>
    /// Пол.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Неизвестно.
        /// </summary>
        None = 0,

        /// <summary>
        /// Мужской.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Женский.
        /// </summary>
        Female = 2
    }
}
