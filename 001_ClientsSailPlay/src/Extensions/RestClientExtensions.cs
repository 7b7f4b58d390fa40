/*
 * Wraps RestSharp calls with timing and Serilog logging, Polly retries and LazyCache caching.
 * Execute runs the request, turns a thrown exception into a response that carries it, and logs the
 * outcome with its elapsed time in a finally block. SafeExecute repeats Execute while the response
 * has status code 0 or a recorded exception. CachedExecute returns a cached response only when its
 * data reports an Ok status, and otherwise fetches it again through Execute.
 */
using Clients.SailPlay.Base;
using LazyCache;
using Polly;
using RestSharp;
using Serilog;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Clients.SailPlay.Extensions
{
    public static class RestClientExtensions
    {
        /// <summary>
        /// Chooses the log level from the outcome: a null response or a failed one is logged as an
        /// error, and a successful one as information. Any exception thrown while building or
        /// writing the log is caught and logged, so logging cannot replace the caller's response.
        /// </summary>
        private static void ExecuteToLog(RestClient client, RestRequest request, RestResponse response, ILogger logger, Stopwatch stopwatch)
        {
            try
            {
                TimeSpan timeSpan = stopwatch.Elapsed;

                var body = new
                {
                    request.Resource,
                    RequestBody = new
                    {
                        QueryString = request.Parameters?.Where(i => i.Type == ParameterType.GetOrPost).ToDictionary(item => item.Name, item => item.Value),
                        Request = request.Parameters?.Where(i => i.Type == ParameterType.HttpHeader).ToDictionary(item => item.Name, item => item.Value),
                    },
                };

                var responseBody = new
                {
                    timeSpan,
                    response?.StatusCode,
                    response?.Content,
                    response?.ErrorMessage,
                    response?.ResponseUri
                };

                if (response == null)
                    logger?.Error("{Method} {AbsolutePath} failed.", request.Method, client.BuildUri(request).AbsolutePath);
                else if (response.ErrorException != null || !response.IsSuccessful)
                {
                    // The type must match exactly, so only a TaskCanceledException gets the short
                    // timeout message, which has no request or response body.
                    if (response.ErrorException?.GetType() == typeof(TaskCanceledException))
                        logger?.Error("{Method} {AbsolutePath} failed: Response timed out.", request.Method, client.BuildUri(request).AbsolutePath);
                    else
                        logger?.Error(response.ErrorException, "{Method} {AbsolutePath} failed.\n{@Request}\n{@Response}",
                            request.Method, client.BuildUri(request).AbsolutePath, body, responseBody);
                }
                else
                    logger?.Information(response.ErrorException, "{Method} {AbsolutePath}\n{@Request}\n{@Response}",
                            request.Method, client.BuildUri(request).AbsolutePath, body, responseBody);
            }
            catch (Exception ex)
            {
                logger?.Error(ex, ex.Message);
            }
        }

        public static RestResponse<T> Execute<T>(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (request == null) throw new ArgumentNullException(nameof(request));

            // The response is assigned inside each return so the finally block logs whichever
            // response the caller receives.
            RestResponse<T> response = null;

            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                return response = client.Execute<T>(request);
            }
            catch (Exception ex)
            {
                // This response has a StatusCode of 0, so SafeExecute treats it as a failure and
                // retries.
                return response = new RestResponse<T>
                {
                    ErrorException = ex,
                    ErrorMessage = ex.Message,
                };
            }
            finally
            {
                sw.Stop();
                ExecuteToLog(client, request, response, logger, sw);
            }
        }

        public static RestResponse Execute(this RestClient client, RestRequest request, ILogger logger)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));
            if (request == null) throw new ArgumentNullException(nameof(request));

            RestResponse response = null;

            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                return response = client.Execute(request);
            }
            catch (Exception ex)
            {
                return response = new RestResponse
                {
                    ErrorException = ex,
                    ErrorMessage = ex.Message,
                };
            }
            finally
            {
                sw.Stop();
                ExecuteToLog(client, request, response, logger, sw);
            }
        }

        /// <summary>
        /// The policy allows retryCount retries after the first call. With the defaults this is up
        /// to 6 calls with 1 second between them. When every attempt fails, the last failing
        /// response is returned. A null request makes Execute throw ArgumentNullException, which
        /// the result-only policy does not handle, so the exception reaches the caller.
        /// </summary>
        public static RestResponse<T> SafeExecute<T>(this RestClient client, RestRequest request, ILogger logger, int retryCount = 5, int sleepSeconds = 1) where T : BaseSailPlayResponceContent
        {
            if (client == null) throw new ArgumentNullException(nameof(client));

            return Policy
                 .HandleResult<RestResponse<T>>(item => item.StatusCode == 0)
                 .OrResult(item => item.ErrorException != null)
                 .WaitAndRetry(retryCount, item => TimeSpan.FromSeconds(sleepSeconds), (restResponse, timeSpan, retryNumber, context) =>
                 {
                     logger.Information("Request failed. HttpStatusCode={StatusCode}. Waiting {TimeSpan} before retrying. Attempt number {RetryNumber}. Uri={ResponseUri}; RequestResponse={Content}",
                         restResponse.Result.StatusCode, timeSpan, retryNumber, restResponse.Result.ResponseUri, restResponse.Result.Content);
                 })
                 .Execute(() => client.Execute<T>(request, logger));
        }

        /// <summary>
        /// Same retry rules as the generic overload, for responses without a typed body.
        /// </summary>
        public static RestResponse SafeExecute(this RestClient client, RestRequest request, ILogger logger, int retryCount = 5, int sleepSeconds = 1)
        {
            if (client == null) throw new ArgumentNullException(nameof(client));

            return Policy
                 .HandleResult<RestResponse>(item => item.StatusCode == 0)
                 .OrResult(item => item.ErrorException != null)
                 .WaitAndRetry(retryCount, item => TimeSpan.FromSeconds(sleepSeconds), (restResponse, timeSpan, retryNumber, context) =>
                 {
                     logger.Information("Request failed. HttpStatusCode={StatusCode}. Waiting {TimeSpan} before retrying. Attempt number {RetryNumber}. Uri={ResponseUri}; RequestResponse={Content}",
                         restResponse.Result.StatusCode, timeSpan, retryNumber, restResponse.Result.ResponseUri, restResponse.Result.Content);
                 })
                 .Execute(() => client.Execute(request, logger));
        }

        public static RestResponse<T> CachedExecute<T>(this RestClient client, RestRequest request, ILogger logger, IAppCache appCache) where T : BaseSailPlayResponceContent
        {
            if (client == null) throw new ArgumentNullException(nameof(client));

            // The key joins the resource with every parameter, headers included, in the order they
            // were added. For example, resource users/info with parameters a=1 and b=2 gives
            // users/info-a=1&b=2, so the same parameters in another order give a different key.
            var key = string.Format("{0}-{1}", request.Resource, string.Join("&", request.Parameters.Select(item => $"{item.Name}={item.Value}")));

            var value = appCache.Get<RestResponse<T>>(key);

            // The property pattern needs a non-null response, non-null Data and a status of Ok.
            if (value is { Data.Status: Enums.ResponceStatus.Ok })
            {
                logger?.Information("Resource: {Resource} responce get from cache.", request.Resource);
                return value;
            }

            // Removing the entry first makes GetOrAdd call the server again instead of returning a
            // cached response that is not Ok.
            appCache.Remove(key);
            // The entry expires 30 seconds after it is stored. With no logger, RestSharp's own
            // Execute is called, which skips the timing log and the exception wrapping.
            return appCache.GetOrAdd(key, () => logger != null ? client.Execute<T>(request, logger) : client.Execute<T>(request), DateTimeOffset.Now.AddSeconds(30));
        }
    }
}
