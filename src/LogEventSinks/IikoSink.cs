using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.LogEventSinks
{ 
	public class IikoSink : ILogEventSink
	{
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        /// <summary>
        /// Maps Serilog levels to the terminal log: Error and Fatal to Error with or without exception,
        /// Information to Info, every other level, including Debug, to Warn.
        /// </summary>
        public void Emit(LogEvent logEvent)
        {
            var logMessage = logEvent.RenderMessage(_formatProvider);

            // The exception is passed only for Error and Fatal events; for other levels it is dropped.
            if (logEvent.Level >= LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(logMessage, logEvent.Exception);
                return;
            }

            if (logEvent.Level >= LogEventLevel.Error)
            {
                PluginContext.Log.Error(logMessage);
                return;
            }

            if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(logMessage);
                return;
            }

            PluginContext.Log.Warn(logMessage);
        }
    }
}
