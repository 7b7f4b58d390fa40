using System.Collections.Generic;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using RestSharp;

namespace Clients.SailPlay.Interfaces
{
    /// <summary>
    /// Интерфейс для работы с пользователями.
    /// </summary>
    public interface IUserClient
    {
        /// <summary>
        /// Создать пользователя.
        /// </summary>
        /// <param name="userIdParams">Списко параметров для идентификации пользователя.</param>
        /// <param name="requestParams">Параметры для создания пользователя.</param>
        /// <returns>Модель данных о пользователе.</returns>
        RestResponse<UserData> CreateUser(
            Dictionary<UserIdParam, object> userIdParams,
            Dictionary<CreateUserParam, object> requestParams = null);

        /// <summary>
        /// Получить информацию о пользователе.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <param name="history">Количество историй покупок и возвратов.</param>
        /// <returns>Модель данных о пользователе.</returns>
        RestResponse<UserData> GetUserInfo(
            KeyValuePair<UserIdParam, object> userIdParam,
            int history = 1);

        /// <summary>
        /// Обновить информацию о пользователе.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <param name="requestParams">Параметры для обновления информации о пользователе.</param>
        /// <returns>Модель данных о пользователе.</returns>
        RestResponse<UserData> UpdateUser(
            KeyValuePair<UserIdParam, object> userIdParam,
            Dictionary<UpdateUserParam, object> requestParams);

        /// <summary>
        /// Слить учётные записи.
        /// </summary>
        /// <param name="fromUserIdParam">Идентификатор пользователя, данные которого переносятся.</param>
        /// <param name="toUserIdParam">Идентификатор пользователя, которому переносятся данные.</param>
        /// <returns>Модель данных о пользователе.</returns>
        RestResponse<UserData> MergeUsers(
            KeyValuePair<FromUserParam, object> fromUserIdParam,
            KeyValuePair<ToUserParam, object> toUserIdParam);

        /// <summary>
        /// Получить теги пользователя.
        /// </summary>
        /// <param name="userPhone">Телефон пользователя.</param>
        /// <returns>Модель данных о тегах пользователя.</returns>
        RestResponse<UserTagsResponceContent> GetUserTags(string userPhone);

        /// <summary>
        /// Получить теги пользователя.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель данных о тегах пользователя.</returns>
        RestResponse<UserTagsResponceContent> GetUserTags(KeyValuePair<UserIdParam, object> userIdParam);

        /// <summary>
        /// Получить баланс пользователя в маркетинговых активностях.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель данных о балансе пользователя в маркетинговых активностях.</returns>
        RestResponse<ActionsBalanceResponceContent> GetUserActionsBalance(KeyValuePair<UserIdParam, object> userIdParam);

        /// <summary>
        /// Получить атрибуты пользователя.
        /// </summary>
        /// <param name="user_phone">Телефон пользователя.</param>
        /// <returns>Модель данных об атрибутах пользователя.</returns>
        RestResponse<UserAttributesResponceContent> GetUserAttributes(string user_phone);

        /// <summary>
        /// Обновить или добавить кастомное поле.
        /// </summary>
        /// <param name="user_phone">Телефон пользователя.</param>
        /// <param name="key">Идентификатор атрибута.</param>
        /// <param name="value">Имя атрибута.</param>
        /// <returns>Модель данных об успешности обновления или добавления кастомного поля.</returns>
        RestResponse AddCustomVar(string user_phone, string key, string value);

        /// <summary>
        /// Получить все маркетинговые активности, в которых сейчас пользователь.
        /// </summary>
        /// <param name="user_phone">Телефон пользователя.</param>
        /// <returns>Модель данных о маркетинговых активностях.</returns>
        RestResponse<MarketingActionsResponceContent> GetMarketingActions(string user_phone);
    }
}
