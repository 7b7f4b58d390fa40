using System.Collections.Generic;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using RestSharp;

namespace Clients.SailPlay.Interfaces
{
    /// <summary>
    /// Интерфейс для работы с продажами.
    /// </summary>
    public interface IPurchaseClient
    {
        /// <summary>
        /// Создать покупку.
        /// </summary>
        /// <param name="requestParams">Параметры для создания покупки.</param>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель покупки.</returns>
        RestResponse<PurchaseResponceContent> CreatePurchase(
            Dictionary<CreatePurchaseParam, object> requestParams,
            KeyValuePair<UserIdParam, object> userIdParam = default);

        /// <summary>
        /// Удалить покупку.
        /// </summary>
        /// <param name="orderNum">Идентификатор заказа.</param>
        /// <returns>Модель данных для покупки.</returns>
        RestResponse<DeletedPurchaseResponceContent> DeletePurchase(string orderNum);

        /// <summary>
        /// Рассчитать продажу.
        /// </summary>
        /// <param name="requestParams">Параметры для расчета продажи.</param>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель данных о расчете продажи.</returns>
        RestResponse<CalcResponceContent> Calc(
            Dictionary<CalcParam, object> requestParams,
            KeyValuePair<UserIdParam, object> userIdParam = default);
    }
}
