/*
 * Authenticates the point of sale against the SailPlay API. The constructor builds a RestClient
 * from the configured server address, with a 5-second timeout, at most one redirect and Newtonsoft
 * JSON serialization. Login then posts the department id, department key and PIN code as a
 * form-encoded body to the login path. It sends the request through SafeExecute with up to 3
 * retries and no pause between them. Any exception is logged and returned inside an empty response
 * rather than thrown.
 */
using Clients.SailPlay.Extensions;
using Clients.SailPlay.Models;
using Clients.SailPlay.RequestBody;
using Clients.SailPlay.ResponceContent;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;
using Serilog;
using System;
using System.Net;

namespace Clients.SailPlay.Clients
{
    public class LoginClient
    {
        private const string UriPathForLogin = "api/v2/login/";

        public RestClient RestClient { get; private set; }
        public SailPlayConfig SailPlayConfig { get; private set; }

        public LoginClient(SailPlayConfig sailPlayConfig)
        {
            SailPlayConfig = sailPlayConfig;

            // ServicePointManager is a static, process-wide setting, so disabling Nagle here
            // changes every ServicePoint created afterwards in the process, not only this
            // client's.
            ServicePointManager.UseNagleAlgorithm = false;

            // TimeSpan.FromSeconds(5).TotalMilliseconds is 5000.0, cast to an int of 5000 ms.
            var options = new RestClientOptions
            {
                BaseUrl = new Uri(SailPlayConfig.Server),
                MaxTimeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds,
                FollowRedirects = true,
                MaxRedirects = 1
            };
            RestClient = new RestClient(options);
            RestClient.UseNewtonsoftJson();
        }

        public RestResponse<LoginResponceContent> Login()
        {
            try
            {
                // LoginRequestBody.ToString() supplies the form-encoded body text, added below as
                // the raw request body.
                var loginRequestBody = new LoginRequestBody(SailPlayConfig.StoreDepartmentId, SailPlayConfig.StoreDepartmentKey, SailPlayConfig.PinCode);
                var request = new RestRequest(UriPathForLogin, Method.Post)
                    .AddHeader("accept", "application/json")
                    .AddHeader("content-type", "application/x-www-form-urlencoded")
                    .AddParameter("application/x-www-form-urlencoded", loginRequestBody.ToString(), ParameterType.RequestBody);

                // retryCount: 3 with sleepSeconds: 0 lets failed attempts repeat immediately, with
                // no delay between them.
                return RestClient.SafeExecute<LoginResponceContent>(request, Log.Logger, retryCount: 3, sleepSeconds: 0);
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown, so a caller sees a failed login only through
                // ErrorException and ErrorMessage on the returned response.
                Log.Error(ex, "Authorization request failed with error: {ErrorMessage}", ex.Message);
                return new RestResponse<LoginResponceContent>
                {
                    ErrorException = ex,
                    ErrorMessage = ex.Message,
                };
            }
        }
    }
}
