using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using Clients.SailPlay.Base;
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Interfaces;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using Newtonsoft.Json;
using RestSharp;
using Serilog;

namespace Clients.SailPlay.Clients
{
    /// <summary>
    /// Клиент для работы с пользователями.
    /// </summary>
    public class UserClient : BaseSailPlayClient, IUserClient
    {
        /// <summary>
        /// url для создания пользователя
        /// </summary>
        private const string UriPathForAdd = "api/v2/users/add";

        /// <summary>
        /// url для получения информации о пользователе
        /// </summary>
        private const string UriPathForGetInfo = "api/v2/users/info";

        /// <summary>
        /// url для обновления информации о пользователе
        /// </summary>
        private const string UriPathForUpdate = "api/v2/users/update";

        /// <summary>
        /// url для слияния пользователей
        /// </summary>
        private const string UriPathForMerge = "api/v2/users/merge";

        /// <summary>
        /// url для получения тегов пользователя
        /// </summary>
        private const string UriPathForGetTagList = "api/v2/users/tags/list";

        /// <summary>
        /// url для получения баланса пользователя в маркетинговых активностях
        /// </summary>
        private const string UriPathForGetActionsBalance = "api/v2/marketing-actions/balance";

        /// <summary>
        /// url для получения атрибутов пользователя
        /// </summary>
        private const string UriPathForGetUserAttributes = "api/v2/users/attributes/get-values-by-user";

        /// <summary>
        /// url для обновления кастомных полей пользователя
        /// </summary>
        private const string UriPathForAddCustomVars = "api/v2/users/custom-vars/add";

        /// <summary>
        /// url для получения пользовательских акций
        /// </summary>
        private const string UriPathForMarketingActions = "api/v2/marketing-actions/list";

        /// <summary>
        /// Значение для истории покупок и возвратов по умолчанию
        /// </summary>
        private const int HistoryDefaultValue = 1;

        /// <inheritdoc />
        public UserClient(SailPlayConfig config)
            : base(config)
        {
        }

        /// <summary>
        /// Создать пользователя.
        /// </summary>
        /// <param name="userIdParams">Списко параметров для идентификации пользователя.</param>
        /// <param name="requestParams">Параметры для создания пользователя.</param>
        /// <returns>Модель данных о пользователе.</returns>
        public RestResponse<UserData> CreateUser(
            Dictionary<UserIdParam, object> userIdParams,
            Dictionary<CreateUserParam, object> requestParams = null)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForAdd, Method = Method.Get, Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds };
                
                userIdParams.Where(p => p.Value != null).ToList().ForEach(param =>
                {
                    request.AddParameterIfNotNull(param);
                });

                if (requestParams != null)
                {
                    requestParams.Where(p => p.Value != null).ToList().ForEach(param =>
                    {
                        request.AddParameterIfNotNull(param);
                    });
                }

                return RestClient.Execute<UserData>(request, Log.Logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while creating the user: {ErrorMessage}", e.Message);
                return new RestResponse<UserData>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Получить информацию о пользователе.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <param name="history">Количество историй покупок и возвратов.</param>
        /// <returns>Модель данных о пользователе.</returns>
        public RestResponse<UserData> GetUserInfo(
            KeyValuePair<UserIdParam, object> userIdParam,
            int history = HistoryDefaultValue)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForGetInfo, Method = Method.Get, Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds };
                request.AddParameterIfNotNull(userIdParam);
                request.AddParameterIfNotNull(nameof(history), history);

                return history == HistoryDefaultValue ? RestClient.CachedExecute<UserData>(request, null, AppCache)
                                                      : RestClient.Execute<UserData>(request, Log.Logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while requesting user information: {ErrorMessage}", e.Message);
                return new RestResponse<UserData>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Обновить информацию о пользователе.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <param name="requestParams">Параметры для обновления информации о пользователе.</param>
        /// <returns>Модель данных о пользователе.</returns>
        public RestResponse<UserData> UpdateUser(
            KeyValuePair<UserIdParam, object> userIdParam,
            Dictionary<UpdateUserParam, object> requestParams)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForUpdate, Method = Method.Get };
                request.AddParameterIfNotNull(userIdParam);

                requestParams.Where(p => p.Value != null).ToList().ForEach(param =>
                {
                    request.AddParameterIfNotNull(param);
                });

                return RestClient.Execute<UserData>(request, Log.Logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while updating user data: {ErrorMessage}", e.Message);
                return new RestResponse<UserData>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Слить учётные записи
        /// </summary>
        /// <param name="fromUserIdParam">From user id.</param>
        /// <param name="toUserIdParam">To user id.</param>
        /// <returns>User data.</returns>
        public RestResponse<UserData> MergeUsers(KeyValuePair<FromUserParam, object> fromUserIdParam, KeyValuePair<ToUserParam, object> toUserIdParam)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForMerge, Method = Method.Get };
                request.AddParameterIfNotNull(fromUserIdParam);
                request.AddParameterIfNotNull(toUserIdParam);

                return RestClient.Execute<UserData>(request, Log.Logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while merging users: {ErrorMessage}", e.Message);
                return new RestResponse<UserData>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Получить теги пользователя.
        /// </summary>
        /// <param name="userPhone">Телефон пользователя.</param>
        /// <returns>Модель данных о тегах пользователя.</returns>
        public RestResponse<UserTagsResponceContent> GetUserTags(string userPhone)
        {
            return GetUserTags(new KeyValuePair<UserIdParam, object>(UserIdParam.UserPhone, userPhone));
        }

        /// <summary>
        /// Получить теги пользователя.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель данных о тегах пользователя.</returns>
        public RestResponse<UserTagsResponceContent> GetUserTags(KeyValuePair<UserIdParam, object> userIdParam)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForGetTagList, Method = Method.Get };
                request.AddParameterIfNotNull(userIdParam);

                return RestClient.CachedExecute<UserTagsResponceContent>(request, null, AppCache);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while getting user tags: {ErrorMessage}", e.Message);
                return new RestResponse<UserTagsResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Получить баланс пользователя в маркетинговых активностях.
        /// </summary>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель данных о балансе пользователя в маркетинговых активностях.</returns>
        public RestResponse<ActionsBalanceResponceContent> GetUserActionsBalance(KeyValuePair<UserIdParam, object> userIdParam)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForGetActionsBalance, Method = Method.Get };
                request.AddParameterIfNotNull(userIdParam);

                return RestClient.CachedExecute<ActionsBalanceResponceContent>(request, null, AppCache);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while getting the user's share balance: {ErrorMessage}", e.Message);
                return new RestResponse<ActionsBalanceResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Получить атрибуты пользователя.
        /// </summary>
        /// <param name="user_phone">Телефон пользователя.</param>
        /// <returns>Модель данных об атрибутах пользователя.</returns>
        public RestResponse<UserAttributesResponceContent> GetUserAttributes(string user_phone)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForGetUserAttributes, Method = Method.Get };
                request.AddParameter("user_phone", user_phone);

                return RestClient.CachedExecute<UserAttributesResponceContent>(request, Log.Logger, AppCache);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while getting user attributes: {ErrorMessage}", e.Message);
                return new RestResponse<UserAttributesResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Обновить или добавить кастомное поле.
        /// </summary>
        /// <param name="user_phone">Телефон пользователя.</param>
        /// <param name="key">Идентификатор атрибута.</param>
        /// <param name="value">Имя атрибута.</param>
        /// <returns>Модель данных об успешности обновления или добавления кастомного поля.</returns>
        public RestResponse AddCustomVar(string user_phone, string key, string value)
        {
            try
            {
                var val = JsonConvert.SerializeObject(new Dictionary<string, string> { { key, value } });
                var request = new RestRequest { Resource = UriPathForAddCustomVars, Method = Method.Get };
                request.AddParameter("user_phone", user_phone);
                request.AddParameter("vars", val);

                return RestClient.SafeExecute(request, Log.Logger, 5, 0);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while set user's custom var: {ErrorMessage}", e.Message);
                return new RestResponse
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Получить все маркетинговые активности, в которых сейчас пользователь.
        /// </summary>
        /// <param name="user_phone">Телефон пользователя.</param>
        public RestResponse<MarketingActionsResponceContent> GetMarketingActions(string user_phone)
        {
            try
            {
                var request = new RestRequest { Resource = UriPathForMarketingActions, Method = Method.Get };
                request.AddParameter("user_phone", user_phone);

                return RestClient.CachedExecute<MarketingActionsResponceContent>(request, null, AppCache);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while getting user shares: {ErrorMessage}", e.Message);
                return new RestResponse<MarketingActionsResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }
    }
}
