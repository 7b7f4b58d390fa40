// Stand-in for Sentry.Serilog, which no registry here serves: a Serilog sink that hands events
// and breadcrumbs to the served Sentry SDK, which it initialises and closes.
using System;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;

        public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;
    }

    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            _options = options;
            _sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                // This stub sends only the rendered message, the exception and the level, whereas
                // the Sentry.Serilog sink also passes on the message template, the event's
                // properties and its source context.
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = ToSentryLevel(logEvent.Level) });
            }

            if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: ToBreadcrumbLevel(logEvent.Level));
            }
        }

        public void Dispose()
        {
            // Closing the SDK flushes what it still holds, for up to ShutdownTimeout.
            _sdk.Dispose();
        }

        private static SentryLevel ToSentryLevel(LogEventLevel level)
        {
            return level switch
            {
                LogEventLevel.Fatal => SentryLevel.Fatal,
                LogEventLevel.Error => SentryLevel.Error,
                LogEventLevel.Warning => SentryLevel.Warning,
                LogEventLevel.Information => SentryLevel.Info,
                _ => SentryLevel.Debug
            };
        }

        private static BreadcrumbLevel ToBreadcrumbLevel(LogEventLevel level)
        {
            return level switch
            {
                LogEventLevel.Fatal => BreadcrumbLevel.Fatal,
                LogEventLevel.Error => BreadcrumbLevel.Error,
                LogEventLevel.Warning => BreadcrumbLevel.Warning,
                LogEventLevel.Information => BreadcrumbLevel.Info,
                _ => BreadcrumbLevel.Debug
            };
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }
}
