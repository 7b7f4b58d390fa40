/*
 * Entry point that the host loads as the plugin. The constructor configures Serilog to write to
 * Sentry and to the host log, initializes the plugin context and view session, then starts Main,
 * which receives the shared subscription stack. Dispose undoes this in reverse: it stops Main,
 * disposes the subscriptions, shuts down the view session and flushes the logger. Startup
 * exceptions are written to the host log rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Plugin.SailPlay;
using Plugin.Extensions;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Serilog.Core;
using Log = Serilog.Log;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Passed to Main.Run to collect disposables; as a stack, Dispose releases them in the
        /// reverse order of registration.
        /// </summary>
        readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // A failure at any step skips the remaining steps, but the plugin object is still
            // constructed.
            try
            {
                InitializeComponents();
                Awesome.Iiko.ViewSession.ViewSession.Initialize();
                
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);

                // Logged at Warning so that it reaches Sentry, whose event minimum is Warning; the
                // iiko sink records it as Warn.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception e)
            {
                Resto.Front.Api.PluginContext.Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// The logger is configured before the plugin context, so the Serilog logger is set for
        /// every step that follows.
        /// </summary>
        private void InitializeComponents()
        {
            InitializeLogger();
            Plugin.SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 100;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and higher events are kept only as breadcrumbs, attached to the
                    // next event sent. Only Warning and higher events are sent to Sentry on their
                    // own.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", Consts.ProjectName);
                    item.DefaultTags.Add("SourceName", Consts.SourceName);
                    item.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
                    item.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
                    // Runs inside the configuration callback, so the terminal and restaurant are
                    // read once, when the logger is created. If reading them throws, the exception
                    // reaches the constructor's catch.
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var hostTerminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", hostTerminal.Name);

            var host = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", host.Name);
            item.DefaultTags.Add("DepartmentCode", host.DepartmentCode);
        }

        public void Dispose()
        {
            try
            {
                // An InvalidComObjectException is ignored without logging. Other exceptions are
                // logged, and shutdown continues either way.
                Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Each Pop is guarded on its own, so one failing subscription does not stop the rest
            // from being disposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                Awesome.Iiko.ViewSession.ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
            
            // Called last so that messages from the steps above are flushed. The final message
            // goes straight to the host log because Serilog is already closed.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
