/*
 * Lets Serilog configuration call WriteTo.IikoSink(), which registers a new IikoSink with the
 * given format provider, null by default.
 */
using System;
using Plugin.LogEventSinks;
using Serilog;
using Serilog.Configuration;

namespace Plugin.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        public static LoggerConfiguration IikoSink(
            this LoggerSinkConfiguration loggerConfiguration,
            IFormatProvider formatProvider = default)
        {
            return loggerConfiguration.Sink(new IikoSink(formatProvider));
        }
    }
}
