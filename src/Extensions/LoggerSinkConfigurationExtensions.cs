using System;
using Plugin.LogEventSinks;
using Resto.Front.Api;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// A null format provider lets RenderMessage use the current culture.
        /// </summary>
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
        {
            var iikoLogger = new IikoSink(formatProvider);

            // Returns the configuration so further sinks can be chained.
            return loggerConfiguration.Sink(iikoLogger);
        }
    }
}
