/*
 * Runs the plugin's EntryPoint against an in-process SailPlayServer and checks what the plugin
 * writes to the host log. Each test gets its own IikoLog. The constructor installs it in the
 * static PluginContext together with host operations, and Dispose removes both, so no lines carry
 * over between tests. Nested using blocks start the server before the EntryPoint and dispose of it
 * after the EntryPoint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Clients.SailPlay.Enums;
using Examples.PluginHost;
using Newtonsoft.Json.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Stubs.SailPlay;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>The plugin in the stand-in host, with the SailPlay stand-in server at the URL of the shipped settings.</summary>
    public sealed class PluginTests : IDisposable
    {
        /// <summary>
        /// The plugin reads its settings from this file beside its assembly. StartSailPlay takes
        /// the server URL from the same file, so the plugin finds the server.
        /// </summary>
        private static readonly string ConfigPath = Path.Combine(Path.GetDirectoryName(typeof(EntryPoint).Assembly.Location), "SailPlayConfig.json");
        private readonly IikoLog _log = new IikoLog();

        public PluginTests()
        {
            PluginContext.Log = _log;
            PluginContext.Operations = new HostOperations("Test restaurant", "042");
        }

        [Fact]
        public void StartLogsInToSailPlayAndGivesWorkingClients()
        {
            using (StartSailPlay())
            using (new EntryPoint())
            {
                // Login happens inside the EntryPoint constructor, so these lines exist as soon as
                // the constructor returns.
                Assert.Contains(_log.Lines, l => l.StartsWith("Info: SailPlay login succeeded."));
                Assert.Contains("Warn: Start project:\"iiko-sailplay\", version:\"10.10.21\", env:\"dev\"", _log.Lines);
                // The sender client published by the start must already work against the server.
                Assert.Equal(ResponceStatus.Ok, Plugin.SailPlay.PluginContext.SenderClient.SendSmsCode("79017654321").Data.Status);
            }
        }

        [Fact]
        public void StartGoesOnWhenSailPlayRefusesTheLogin()
        {
            // The server gets a different key from the one the settings carry, so it refuses the
            // plugin's login.
            using (StartSailPlay("another-key"))
            using (new EntryPoint())
            {
                Assert.Contains("Error: SailPlay login failed: \"Wrong store department, key or PIN code.\"", _log.Lines);
                // A refused login is logged as an error, but the start still finishes.
                Assert.Contains(_log.Lines, l => l.StartsWith("Warn: Start project:"));
            }
        }

        [Fact]
        public void StartWithoutTheSettingsFileLogsTheError()
        {
            // Without the settings file the start must fail. The finally block moves the file back
            // so the other tests still find it.
            File.Move(ConfigPath, ConfigPath + ".aside");
            try
            {
                using (new EntryPoint())
                {
                    // Exactly one exception reaches the log, and it is the missing file. The start
                    // line is never written.
                    Assert.IsType<FileNotFoundException>(Assert.Single(_log.Exceptions));
                    Assert.DoesNotContain(_log.Lines, l => l.StartsWith("Warn: Start project:"));
                }
            }
            finally
            {
                File.Move(ConfigPath + ".aside", ConfigPath);
            }
        }

        [Fact]
        public void DisposeUndoesTheStartAndLogsPluginStopped()
        {
            using (StartSailPlay())
            {
                // The EntryPoint is disposed while the server still runs, so the stop can reach
                // it.
                new EntryPoint().Dispose();
            }

            // This line goes through the static Serilog logger after the stop. The last two lines
            // stay the stop messages, so this one must no longer reach the host log.
            Log.Information("After the stop");
            Assert.Equal(new[] { "Info: SailPlay part stopped.", "Info: Plugin stopped." }, _log.Lines.Skip(_log.Lines.Count - 2));
        }

        [Fact]
        public void IikoSinkPassesEachLevelToTheMatchingCall()
        {
            // Debug must be enabled, because Serilog's default minimum level would drop the Debug
            // event.
            var logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.IikoSink().CreateLogger();

            logger.Error(new InvalidOperationException("boom"), "with {Kind}", "exception");
            logger.Error("without exception");
            logger.Information("information");
            logger.Debug("debug");
            // The exception message is appended in brackets and string properties are quoted.
            // Information maps to Info and Debug maps to Warn.
            Assert.Equal(new[] { "Error: with \"exception\" (boom)", "Error: without exception", "Info: information", "Warn: debug" }, _log.Lines);
        }

        public void Dispose()
        {
            PluginContext.Log = null;
            PluginContext.Operations = null;
        }

        /// <summary>
        /// A null key keeps the department's own key. Any other value replaces it, on the server
        /// only, so the plugin's settings no longer match. The caller disposes of the returned
        /// server.
        /// </summary>
        private static SailPlayServer StartSailPlay(string key = null)
        {
            var department = Department.Load();
            department.Key = key ?? department.Key;
            var server = new SailPlayServer((string)JObject.Parse(File.ReadAllText(ConfigPath))["Server"], department);
            server.Start();
            return server;
        }

        /// <summary>
        /// Records each call as a level-prefixed line, and keeps exceptions in a separate list for
        /// type checks.
        /// </summary>
        private sealed class IikoLog : ILog
        {
            public List<string> Lines { get; } = new List<string>();

            public List<Exception> Exceptions { get; } = new List<Exception>();

            public void Info(string message) => Lines.Add("Info: " + message);

            public void Warn(string message) => Lines.Add("Warn: " + message);

            public void Error(string message) => Lines.Add("Error: " + message);

            public void Error(string message, Exception exception)
            {
                Lines.Add($"Error: {message} ({exception.Message})");
                Exceptions.Add(exception);
            }
        }
    }
}
