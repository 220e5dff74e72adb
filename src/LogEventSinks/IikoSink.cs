/*
 * Serilog sink that renders each event's message and forwards it to the iiko host log, mapping
 * Serilog levels onto the host's Error, Info and Warn calls.
 */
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

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(_formatProvider);
            // Only Error and Information have their own host calls; Verbose, Debug, Warning and
            // Fatal all go to Warn, and only Error passes the exception along.
            switch (logEvent.Level)
            {
                case LogEventLevel.Error when logEvent.Exception != null:
                    PluginContext.Log.Error(message, logEvent.Exception);
                    break;
                case LogEventLevel.Error:
                    PluginContext.Log.Error(message);
                    break;
                case LogEventLevel.Information:
                    PluginContext.Log.Info(message);
                    break;
                default:
                    PluginContext.Log.Warn(message);
                    break;
            }
        }
    }
}
