using System;
using System.Collections.Generic;
using Clients.SailPlay.Clients;
using Clients.SailPlay.Enums;
using Serilog;

namespace Plugin.SailPlay
{
    /// <summary>
    /// Запуск и остановка части SailPlay.
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Проверить вход в Sail-Play с конфигурацией плагина.
        /// </summary>
        /// <param name="subscriptions">Подписки плагина.</param>
        /// <param name="projectName">Имя проекта.</param>
        /// <param name="releaseType">Окружение.</param>
        /// <param name="releaseVersion">Версия.</param>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
        {
            var config = PluginContext.Config;
            var response = new LoginClient(config).Login();

            if (response.Data?.Status == ResponceStatus.Ok)
            {
                Log.Information("SailPlay login succeeded. Project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}, department:{StoreDepartmentId}, server:{Server}",
                    projectName, releaseVersion, releaseType, config.StoreDepartmentId, config.Server);
            }
            else
            {
                Log.Error("SailPlay login failed: {ErrorMessage}", response.Data?.Message ?? response.ErrorMessage);
            }
        }

        /// <summary>
        /// Остановить часть SailPlay.
        /// </summary>
        public static void Stop()
        {
            Log.Information("SailPlay part stopped.");
        }
    }
}
