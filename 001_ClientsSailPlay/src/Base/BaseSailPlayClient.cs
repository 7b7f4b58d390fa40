/*
 * Builds the HTTP setup every derived API client inherits. The configuration is stored first,
 * because both the base address and the authenticator are built from it. A RestSharp client is
 * then created with a five-second default timeout, at most two followed redirects, and
 * deserialization errors left in the response rather than thrown. Each instance gets its own
 * authenticator, and so its own login timer, plus its own in-memory cache, so cached responses are
 * never shared between client objects.
 */
using System;
using Clients.SailPlay.Models;
using LazyCache;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

namespace Clients.SailPlay.Base
{
    /// <summary>
    /// Базовый класс для клиентов Sail-Play Api.
    /// </summary>
    public abstract class BaseSailPlayClient
    {
        /// <summary>
        /// Rest клиент.
        /// </summary>
        public RestClient RestClient { get; private set; }

        /// <summary>
        /// Конфигурация Sail-Play.
        /// </summary>
        public SailPlayConfig SailPlayConfig { get; private set; }

        /// <summary>
        /// Кэш.
        /// </summary>
        public IAppCache AppCache { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="sailPlayConfig">Конфигурация Sail-Play.</param>
        protected BaseSailPlayClient(SailPlayConfig sailPlayConfig)
        {
            this.SailPlayConfig = sailPlayConfig;

            // This is a process-wide static setting, and every client construction writes it
            // again.
            System.Net.ServicePointManager.UseNagleAlgorithm = false;

            var restClientOptions = new RestClientOptions
                                    {
                                        BaseUrl = new Uri(SailPlayConfig.Server),
                                        MaxTimeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds,
                                        FollowRedirects = true,
                                        MaxRedirects = 2,
                                        ThrowOnDeserializationError = false,
                                        Expect100Continue = true
                                        
                                    };
            RestClient = new RestClient(restClientOptions)
                         {
                             Authenticator = new SailPlayAuthenticator(sailPlayConfig)
                         };
            RestClient.UseNewtonsoftJson();
            AppCache = new CachingService();
        }
    }
}
