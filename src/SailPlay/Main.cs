using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
    public static class Main
    {
        /// <summary>
        /// Pushes the subscriptions it opens; EntryPoint releases them on unload.
        /// </summary>
        public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType,
            string releaseVersion)
        {
            Log.Information(
                "SailPlay starts: {ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}, terminal:{TerminalName}, restaurant:{RestaurantName}",
                projectName, releaseVersion, releaseType, PluginContext.Terminal.Name, PluginContext.Restaurant.Name);
            subscriptions.Push(new Subscription());
        }

        /// <summary>
        /// Harmless when Run never ran, as after a failed load.
        /// </summary>
        public static void Stop()
        {
            Log.Information("SailPlay stops.");
        }

        private sealed class Subscription : IDisposable
        {
            public void Dispose()
            {
                Log.Information("SailPlay subscriptions released.");
            }
        }
    }
}
