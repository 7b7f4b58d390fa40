using System.Collections.Generic;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using RestSharp;

namespace Clients.SailPlay.Interfaces
{
    /// <summary>
    /// Интерфейс для работы с промокодами.
    /// </summary>
    public interface IPromocodeClient
    {
        /// <summary>
        /// Получить информацию о промокоде.
        /// </summary>
        /// <param name="number">Номер промокода.</param>
        RestResponse<PromocodesResponceContent> GetPromocodeInfo(string number);

        /// <summary>
        /// Получить информацию о доступных промокодах для пользователя.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <param name="number">Номер промокода.</param>
        RestResponse<PromocodesResponceContent> GetPromocodesForUser(
            KeyValuePair<UserIdParam, object> userIdParam,
            string number);

        /// <summary>
        /// Установить связь между промокодом и пользователем или просто найти пользователя по промокоду.
        /// </summary>
        /// <param name="number">Номер промокода.</param>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        RestResponse<PromocodesResponceContent> SearchPromocode(string number, KeyValuePair<UserIdParam, object>? userIdParam = null);
    }
}
