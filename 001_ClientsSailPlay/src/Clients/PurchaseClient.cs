/*
 * Sends purchase creation, deletion and calculation calls as GET requests with a ten-second
 * per-request timeout. Each request is built from a fixed path constant plus caller-supplied
 * parameters, with null values dropped. Creation and deletion go through SafeExecute, while
 * calculation uses plain Execute. Exceptions raised while building or executing are logged and
 * returned inside a fresh RestResponse carrying the exception and its message, so callers check
 * ErrorException instead of catching; the one exception to this is the null check in Calc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clients.SailPlay.Base;
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Interfaces;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using RestSharp;
using Serilog;

namespace Clients.SailPlay.Clients
{
    /// <summary>
    /// Клиент для работы с продажами.
    /// </summary>
    public class PurchaseClient : BaseSailPlayClient, IPurchaseClient
    {
        /// <summary>
        /// url для создания покупки
        /// </summary>
        private const string UriPathForCreatePurchase = "api/v2/purchases/new";

        /// <summary>
        /// url для удаления покупки
        /// </summary>
        private const string UriPathForDeletePurchase = "api/v1/purchases/delete";

        /// <summary>
        /// url для рассчета продажи
        /// </summary>
        private const string UriPathForCalc = "api/v2/marketing-actions/calc/light";

        /// <summary>
        /// Query parameter name that carries the order number to delete.
        /// </summary>
        private const string NameParamOrderNum = "order_num";

        private const string NameParamDiscountPointsWriteoff = "discount_points_writeoff";

        /// <summary>
        /// Writeoff value sent with every calculation, added before the caller's parameters.
        /// </summary>
        private const string EmptyDiscountPointsWriteoffValue = "0";

        /// <inheritdoc />
        public PurchaseClient(SailPlayConfig config)
            : base(config)
        {
        }

        /// <summary>
        /// Создать покупку.
        /// </summary>
        /// <param name="requestParams">Параметры для создания покупки.</param>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель покупки.</returns>
        public RestResponse<PurchaseResponceContent> CreatePurchase(
            Dictionary<CreatePurchaseParam, object> requestParams,
            KeyValuePair<UserIdParam, object> userIdParam = default)
        {
            try
            {
                // The timeout is 10 000 ms, set per request. A default userIdParam has a null
                // value, and whether it is added is left to AddParameterIfNotNull.
                var request = (new RestRequest { Resource = UriPathForCreatePurchase, Method = Method.Get, Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds })
                                                .AddParameterIfNotNull(userIdParam);

                // Entries with null values are skipped before adding. A null requestParams
                // dictionary throws inside the try and comes back as an error response instead of
                // an exception.
                requestParams.Where(p => p.Value != null).ToList().ForEach(param =>
                {
                    request.AddParameterIfNotNull(param);
                });
                return RestClient.SafeExecute<PurchaseResponceContent>(request, Log.Logger, 25, 25);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while creating the order: {ErrorMessage}", e.Message);
                return new RestResponse<PurchaseResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Удалить покупку.
        /// </summary>
        /// <param name="orderNum">Идентификатор заказа.</param>
        /// <returns>Модель данных для покупки.</returns>
        public RestResponse<DeletedPurchaseResponceContent> DeletePurchase(string orderNum)
        {
            try
            {
                // orderNum is the only parameter added here; the token and department id are added
                // later by the authenticator because the method is GET.
                var request = (new RestRequest { Resource = UriPathForDeletePurchase, Method = Method.Get, Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds })
                                                .AddParameterIfNotNull(NameParamOrderNum, orderNum);

                return RestClient.SafeExecute<DeletedPurchaseResponceContent>(request, Log.Logger, 25, 25);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while deleting the order: {ErrorMessage}", e.Message);
                return new RestResponse<DeletedPurchaseResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }

        /// <summary>
        /// Рассчитать продажу.
        /// </summary>
        /// <param name="requestParams">Параметры для расчета продажи.</param>
        /// <param name="userIdParam">Идентификатор пользователя.</param>
        /// <returns>Модель данных о расчете продажи.</returns>
        public RestResponse<CalcResponceContent> Calc(
            Dictionary<CalcParam, object> requestParams,
            KeyValuePair<UserIdParam, object> userIdParam = default)
        {
            // Unlike in CreatePurchase, a null dictionary is rejected before the try, so this
            // ArgumentNullException reaches the caller instead of becoming an error response.
            if (requestParams == null)
            {
                throw new ArgumentNullException(nameof(requestParams));
            }

            try
            {
                // The fixed writeoff value goes in first, then the user id, then the caller's
                // non-null parameters.
                var request = new RestRequest { Resource = UriPathForCalc, Method = Method.Get, Timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds }
                                                .AddParameterIfNotNull(NameParamDiscountPointsWriteoff, EmptyDiscountPointsWriteoffValue)
                                                .AddParameterIfNotNull(userIdParam);

                requestParams.Where(p => p.Value != null).ToList().ForEach(param =>
                {
                    request.AddParameterIfNotNull(param);
                });
                // Plain Execute is used here, not SafeExecute as in creation and deletion.
                return RestClient.Execute<CalcResponceContent>(request, Log.Logger);
            }
            catch (Exception e)
            {
                Log.Error(e, "An error occurred while calculating preferences: {ErrorMessage}", e.Message);
                return new RestResponse<CalcResponceContent>
                {
                    ErrorException = e,
                    ErrorMessage = e.Message
                };
            }
        }
    }
}
