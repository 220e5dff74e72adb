/*
 * Starts and stops the plugin inside the iiko front host. The constructor builds a Serilog logger
 * that writes both to Sentry and to the host log, then starts view sessions and calls
 * SailPlay.Main.Run with a shared stack of disposables. Dispose reverses this: it stops SailPlay,
 * disposes each item on the stack, shuts down view sessions and finally flushes the logger. Each
 * teardown step catches its own exceptions, so one failure is logged to the host log without
 * skipping the later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.LogEventSinks;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Sentry.Serilog;
using Serilog;
using Serilog.Events;
using IPlugin = Resto.Front.Api.IFrontPlugin;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IPlugin
    {
        /// <summary>
        /// Filled through SailPlay.Main.Run; being a stack, Dispose releases the most recently
        /// added item first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            // A startup failure is only written to the host log, so the host still gets a
            // constructed plugin, but the steps after the failing one do not run.
            try
            {
                // Runs first so the Serilog logger exists before the later steps and the
                // Log.Warning below.
                InitializeComponents();
                ViewSession.Initialize();
                SailPlay.Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                // Logged at Warning because Sentry events start at Warning, so each startup
                // becomes a Sentry event and not only a breadcrumb.
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception exception)
            {
                // Serilog may not be configured when this is reached, so the host log is called
                // directly.
                PluginContext.Log.Error(exception.Message, exception);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // Every event carries the project, source, release version and release type as
            // properties, and goes both to Sentry and to the host log through IikoSink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty(nameof(Consts.ProjectName), Consts.ProjectName)
                .Enrich.WithProperty(nameof(Consts.SourceName), Consts.SourceName)
                .Enrich.WithProperty(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion)
                .Enrich.WithProperty(nameof(Consts.ReleaseType), Consts.ReleaseType)
                .WriteTo.Sentry(options =>
                {
                    options.Dsn = Consts.SentryDsn;
                    options.SendDefaultPii = true;
                    options.StackTraceMode = StackTraceMode.Enhanced;
                    options.MaxBreadcrumbs = 100;
                    options.Environment = Consts.ReleaseType;
                    options.Release = Consts.ReleaseVersion;
                    // Information and above are kept as breadcrumbs, at most 100, and only Warning
                    // and above are sent as Sentry events.
                    options.MinimumBreadcrumbLevel = LogEventLevel.Information;
                    options.MinimumEventLevel = LogEventLevel.Warning;
                    options.DefaultTags.Add(nameof(Consts.ProjectName), Consts.ProjectName);
                    options.DefaultTags.Add(nameof(Consts.SourceName), Consts.SourceName);
                    options.DefaultTags.Add(nameof(Consts.ReleaseVersion), Consts.ReleaseVersion);
                    options.DefaultTags.Add(nameof(Consts.ReleaseType), Consts.ReleaseType);
                    // Queries the host while the logger is being configured, so the terminal and
                    // restaurant must be available at startup; an exception here aborts the
                    // remaining startup steps.
                    AddIikoTags(options);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions options)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal.Name);
            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("RestaurantName", restaurant.Name);
            options.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        public void Dispose()
        {
            // InvalidComObjectException is swallowed without logging here and in the loop below;
            // any other exception goes to the host log.
            try
            {
                SailPlay.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.Message, exception);
            }

            // Pop removes the item before Dispose runs, so a subscription that throws is still
            // gone and the loop always ends.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                }
                catch (Exception exception)
                {
                    PluginContext.Log.Error(exception.Message, exception);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.Message, exception);
            }

            // Flushed last so events logged during teardown are delivered; the final message uses
            // the host log directly.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
