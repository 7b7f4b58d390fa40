using Clients.SailPlay.ResponceContent;
using RestSharp;

namespace Clients.SailPlay.Interfaces
{
    /// <summary>
    /// Интерфейс для работы с отправками.
    /// </summary>
    public interface ISenderClient
    {
        /// <summary>
        /// Отправить SMS с кодом.
        /// </summary>
        /// <param name="phone">Номер телефона.</param>
        /// <returns>Модель данных о регистрации телефона.</returns>
        RestResponse<SmsCodeResponceContent> SendSmsCode(string phone);
    }
}
