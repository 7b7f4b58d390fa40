using System.IO;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Interfaces;
using Clients.SailPlay.Models;
using Newtonsoft.Json;

namespace Plugin.SailPlay
{
    /// <summary>
    /// Контекст SailPlay: конфигурация и клиенты Sail-Play Api.
    /// </summary>
    public static class PluginContext
    {
        /// <summary>
        /// Файл конфигурации Sail-Play в папке плагина.
        /// </summary>
        private const string ConfigFileName = "SailPlayConfig.json";

        /// <summary>
        /// Конфигурация Sail-Play.
        /// </summary>
        public static SailPlayConfig Config { get; private set; }

        /// <summary>
        /// Клиент для работы с пользователями.
        /// </summary>
        public static IUserClient UserClient { get; private set; }

        /// <summary>
        /// Клиент для работы с продажами.
        /// </summary>
        public static IPurchaseClient PurchaseClient { get; private set; }

        /// <summary>
        /// Клиент для работы с промокодами.
        /// </summary>
        public static IPromocodeClient PromocodeClient { get; private set; }

        /// <summary>
        /// Клиент для работы с отправками.
        /// </summary>
        public static ISenderClient SenderClient { get; private set; }

        /// <summary>
        /// Прочитать конфигурацию из папки плагина и создать клиенты.
        /// </summary>
        public static void Initialize()
        {
            var folder = Path.GetDirectoryName(typeof(PluginContext).Assembly.Location);
            Config = JsonConvert.DeserializeObject<SailPlayConfig>(File.ReadAllText(Path.Combine(folder, ConfigFileName)));

            UserClient = new UserClient(Config);
            PurchaseClient = new PurchaseClient(Config);
            PromocodeClient = new PromocodeClient(Config);
            SenderClient = new SenderClient(Config);
        }
    }
}
