/*
 * Queries promo codes through three GET endpoints: details of one code, a search by number and
 * optionally by user, and the list of codes held by a user. The RestClient and configuration come
 * from BaseSailPlayClient, so this class only builds requests. Each method adds its query
 * parameters, sends the request through an Execute overload that also takes the logger, and
 * deserializes the result into PromocodesResponceContent. Every method catches any exception, logs
 * it, and returns a response that carries the exception and its message instead of throwing.
 */
using Clients.SailPlay.Base;
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Interfaces;
using Clients.SailPlay.Models;
using Clients.SailPlay.Params;
using Clients.SailPlay.ResponceContent;
using RestSharp;
using Serilog;
using System;
using System.Collections.Generic;

namespace Clients.SailPlay.Clients
{
    public class PromocodeClient : BaseSailPlayClient, IPromocodeClient
    {
        private const string UriPathForGetPromocodeInfo = "api/v2/promocodes/info";
        private const string UriPathForSearchPromocode = "api/v2/promocodes/search";
        private const string UriPathForGetPromocodesForUser = "api/v2/promocodes/list-for-user";

        public PromocodeClient(SailPlayConfig config) : base(config)
        {
        }

        /// <summary>
        /// Получить информацию о промокоде
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public RestResponse<PromocodesResponceContent> GetPromocodeInfo(string number)
        {
            try
            {
                // number goes in with plain AddParameter, with no null check, while the other two
                // methods use AddParameterIfNotNull.
                var request = new RestRequest { Resource = UriPathForGetPromocodeInfo, Method = Method.Get }
                    .AddParameter("number", number);

                return RestClient.Execute<PromocodesResponceContent>(request, Log.Logger);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "The request for information on the promo code ended with an error: {ErrorMessage}", ex.Message);
                // The response built here has no data and no status from the server, only
                // ErrorException and ErrorMessage set from the caught exception.
                return new RestResponse<PromocodesResponceContent>
                {
                    ErrorException = ex,
                    ErrorMessage = ex.Message,
                };
            }
        }

        /// <summary>
        /// Найти промокод (или краткое описание)
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public RestResponse<PromocodesResponceContent> SearchPromocode(string number, KeyValuePair<UserIdParam, object>? userIdParam = null)
        {
            try
            {
                // number may be null here, so a search can rely on the user identifier alone.
                var request = new RestRequest { Resource = UriPathForSearchPromocode, Method = Method.Get }
                    .AddParameterIfNotNull("number", number);

                // userIdParam is a nullable KeyValuePair; .Value unwraps it once the null check
                // passes. The pair holds a UserIdParam key and its value, and is added as one
                // parameter.
                if(userIdParam != null)
                    request.AddParameterIfNotNull(userIdParam.Value);

                return RestClient.Execute<PromocodesResponceContent>(request, Log.Logger);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Promo code search failed: {ErrorMessage}", ex.Message);
                return new RestResponse<PromocodesResponceContent>
                {
                    ErrorException = ex,
                    ErrorMessage = ex.Message,
                };
            }
        }

        /// <summary>
        /// Получить список гостевых промокодов
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public RestResponse<PromocodesResponceContent> GetPromocodesForUser(KeyValuePair<UserIdParam, object> userIdParam, string number)
        {
            try
            {
                // Both parameters go through AddParameterIfNotNull, so a null number leaves only
                // the user identifier in the query.
                var request = new RestRequest { Resource = UriPathForGetPromocodesForUser, Method = Method.Get }
                    .AddParameterIfNotNull("number", number)
                    .AddParameterIfNotNull(userIdParam);

                return RestClient.Execute<PromocodesResponceContent>(request, Log.Logger);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Request for guest promo code information: {ErrorMessage}", ex.Message);
                return new RestResponse<PromocodesResponceContent>
                {
                    ErrorException = ex,
                    ErrorMessage = ex.Message,
                };
            }
        }
    }
}
