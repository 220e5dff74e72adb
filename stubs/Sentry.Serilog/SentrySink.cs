// Replaces the Sentry.Serilog package, which is not served here; the Sentry SDK does the work.
using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public class SentrySerilogOptions : SentryOptions
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }
    }

    public static class SentrySinkExtensions
    {
        /// <summary>
        /// Starts the Sentry SDK with the filled options; Serilog disposes the sink, and so closes
        /// and flushes the SDK, when the logger is closed.
        /// </summary>
        public static LoggerConfiguration Sentry(
            this LoggerSinkConfiguration loggerConfiguration,
            Action<SentrySerilogOptions> configureOptions)
        {
            var options = new SentrySerilogOptions();
            configureOptions(options);
            return loggerConfiguration.Sink(new SentrySink(options, SentrySdk.Init(options)));
        }
    }

    internal sealed class SentrySink : ILogEventSink, IDisposable
    {
        // Indexed by LogEventLevel: Verbose, Debug, Information, Warning, Error, Fatal.
        private static readonly SentryLevel[] EventLevels =
        {
            SentryLevel.Debug, SentryLevel.Debug, SentryLevel.Info,
            SentryLevel.Warning, SentryLevel.Error, SentryLevel.Fatal
        };

        private static readonly BreadcrumbLevel[] BreadcrumbLevels =
        {
            BreadcrumbLevel.Debug, BreadcrumbLevel.Debug, BreadcrumbLevel.Info,
            BreadcrumbLevel.Warning, BreadcrumbLevel.Error, BreadcrumbLevel.Fatal
        };

        private readonly SentrySerilogOptions _options;
        private readonly IDisposable _sdk;

        public SentrySink(SentrySerilogOptions options, IDisposable sdk)
        {
            _options = options;
            _sdk = sdk;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage();
            var level = (int)logEvent.Level;
            if (logEvent.Level >= _options.MinimumEventLevel)
            {
                SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception)
                {
                    Message = message,
                    Level = EventLevels[level]
                });
            }
            else if (logEvent.Level >= _options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(message, level: BreadcrumbLevels[level]);
            }
        }

        public void Dispose() => _sdk.Dispose();
    }
}
