// Stand-in for the Sentry.Serilog package, which is not served here: a Serilog sink that hands its
// events to the Sentry SDK. Events at or above MinimumEventLevel are captured, those below it but at
// or above MinimumBreadcrumbLevel become breadcrumbs for later events.
using System;
using Sentry;
using Sentry.Serilog;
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

    public sealed class SentrySink : ILogEventSink, IDisposable
    {
        // Indexed by LogEventLevel, Verbose to Fatal.
        private static readonly SentryLevel[] EventLevels =
            { SentryLevel.Debug, SentryLevel.Debug, SentryLevel.Info, SentryLevel.Warning, SentryLevel.Error, SentryLevel.Fatal };
        private static readonly BreadcrumbLevel[] BreadcrumbLevels =
            { BreadcrumbLevel.Debug, BreadcrumbLevel.Debug, BreadcrumbLevel.Info, BreadcrumbLevel.Warning, BreadcrumbLevel.Error, BreadcrumbLevel.Fatal };

        private readonly SentrySerilogOptions options;
        private readonly IDisposable sdk;

        public SentrySink(SentrySerilogOptions options)
        {
            this.options = options;
            sdk = SentrySdk.Init(options);
        }

        public void Emit(LogEvent logEvent)
        {
            if (logEvent.Level >= options.MinimumEventLevel)
            {
                var sentryEvent = new SentryEvent(logEvent.Exception)
                {
                    Message = logEvent.RenderMessage(),
                    Level = EventLevels[(int)logEvent.Level]
                };
                foreach (var property in logEvent.Properties)
                {
                    sentryEvent.SetExtra(property.Key, property.Value.ToString());
                }

                SentrySdk.CaptureEvent(sentryEvent);
                return;
            }

            if (logEvent.Level >= options.MinimumBreadcrumbLevel)
            {
                SentrySdk.AddBreadcrumb(logEvent.RenderMessage(), level: BreadcrumbLevels[(int)logEvent.Level]);
            }
        }

        /// <summary>
        /// Flushes what is queued and closes the SDK.
        /// </summary>
        public void Dispose() => sdk.Dispose();
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configureOptions)
        {
            var options = new SentrySerilogOptions();
            configureOptions(options);
            return loggerConfiguration.Sink(new SentrySink(options));
        }
    }
}
