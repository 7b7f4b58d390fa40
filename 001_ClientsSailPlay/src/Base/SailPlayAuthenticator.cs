/*
 * Attaches login credentials to outgoing requests, logging in lazily through LoginClient on the
 * first request and again once twelve hours have passed since the last successful login. The login
 * response is checked in three steps: it must be present, its status must be Ok and its token must
 * be non-empty. Any failure becomes an AuthenticationException, which is logged and handed back as
 * a faulted ValueTask rather than thrown. GET requests then carry the token and the store
 * department id as parameters.
 */
using System;
using System.Threading.Tasks;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Models;
using Clients.SailPlay.ResponceContent;
using RestSharp;
using RestSharp.Authenticators;
using Serilog;

namespace Clients.SailPlay.Base
{
    /// <summary>
    /// Аутентификатор Sail-Play.
    /// </summary>
    public class SailPlayAuthenticator : IAuthenticator
    {
        /// <summary>
        /// Идентификатор отдела
        /// </summary>
        private const string NameParamStoreDepId = "store_department_id";
        
        /// <summary>
        /// Ключ аутентификации
        /// </summary>
        private const string NameParamToken = "token";
        
        /// <summary>
        /// Sail-Play configuration.
        /// </summary>
        private readonly SailPlayConfig SailPlayConfig;

        /// <summary>
        /// Response from the last authorization.
        /// </summary>
        private LoginResponceContent _lastAuthenticationData;

        /// <summary>
        /// Token.
        /// </summary>
        public static string Token { get; private set; }

        /// <summary>
        /// Date of last authorization.
        /// </summary>
        private DateTime _lastAuthenticationDate = DateTime.MinValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sailPlayConfig">Sail-Play configuration.</param>
        public SailPlayAuthenticator(SailPlayConfig sailPlayConfig)
        {
            SailPlayConfig = sailPlayConfig;
        }

        /// <inheritdoc />
        public ValueTask Authenticate(RestClient client, RestRequest request)
        {
            try
            {
                var now = DateTimeOffset.Now;
                
                // Example: a successful login at 08:00 is reused by a request at 19:59, and a
                // request at 20:00 logs in again. The date is only advanced on success, so a
                // failed login is retried on the next request.
                if (_lastAuthenticationData == null || now.DateTime >= _lastAuthenticationDate.AddHours(12))
                {
                    var response = new LoginClient(SailPlayConfig).Login();
                    _lastAuthenticationData = response?.Data;

                    if (_lastAuthenticationData == null)
                    {
                        throw new System.Security.Authentication.AuthenticationException("An empty response was received.");
                    }

                    if (_lastAuthenticationData.Status != ResponceStatus.Ok)
                    {
                        throw new System.Security.Authentication.AuthenticationException($"The service reported with an error: {response.Content}.");
                    }

                    if (string.IsNullOrWhiteSpace(_lastAuthenticationData.Token))
                    {
                        throw new System.Security.Authentication.AuthenticationException($"Empty token received: {response.Content}.");
                    }

                    // Token is static, so this write is visible to every authenticator instance,
                    // while the twelve-hour timer stays per instance.
                    Token = _lastAuthenticationData.Token;
                    _lastAuthenticationDate = now.DateTime;
                }

                if (request.Method == Method.Get && request != null)
                {
                    // AddOrUpdate replaces an existing token or department parameter, so
                    // authenticating the same request twice does not duplicate them. GetOrPost
                    // places them in the query string of a GET.
                    request
                       .AddOrUpdateParameter(NameParamToken, _lastAuthenticationData?.Token, ParameterType.GetOrPost)
                       .AddOrUpdateParameter(NameParamStoreDepId, SailPlayConfig.StoreDepartmentId, ParameterType.GetOrPost);
                }
                
                return new ValueTask();
            }
            catch (Exception e)
            {
                Log.Error(e, "Authentication failed: {ErrorMessage}", e.Message);
                // The exception surfaces to whoever awaits the returned task instead of being
                // thrown here.
                return new ValueTask(Task.FromException(e));
            }
        }
    }
}
