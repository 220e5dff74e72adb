using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

// One class: the plug-in keeps static state (Log.Logger, PluginContext, SentrySdk).
public class PluginTests
{
    private readonly StringWriter hostLog = new StringWriter();

    public PluginTests()
    {
        // xUnit builds a new instance for each test, so each test starts with an empty buffer and
        // a fresh host context.
        Console.SetOut(hostLog);
        PluginContext.Log = new HostLog();
        PluginContext.Operations = new HostOperations(
            new Terminal { Id = Guid.NewGuid(), Name = "Front 1" },
            new Restaurant { Name = "Cafe on Main", DepartmentCode = "D-001" });
    }

    /// <summary>
    /// Empty entries are dropped, so the trailing newline after the last line adds no blank
    /// element.
    /// </summary>
    private string[] Lines => hostLog.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void IikoSinkMapsLevelsOntoTheHostLog()
    {
        var logger = new LoggerConfiguration().MinimumLevel.Verbose()
            .WriteTo.IikoSink(CultureInfo.GetCultureInfo("de-DE")).CreateLogger();
        // The de-DE culture renders 1.5 as "1,5", as the expected first line shows.
        logger.Information("info {Amount}", 1.5);
        logger.Error(new InvalidOperationException("boom"), "error with exception");
        logger.Error("error alone");
        logger.Verbose("verbose");
        logger.Debug("debug");
        logger.Warning("warning");
        logger.Fatal("fatal");

        // Verbose, Debug, Warning and Fatal are all expected at the host as WARN, and an
        // exception's message is expected after the text.
        Assert.Equal(new[]
        {
            "INFO info 1,5", "ERROR error with exception boom", "ERROR error alone",
            "WARN verbose", "WARN debug", "WARN warning", "WARN fatal"
        }, Lines);
    }

    [Fact]
    public void LoadReportsToSentryAndUnloadReleasesInOrder()
    {
        var plugin = new EntryPoint();
        // A non-empty id here shows that loading sent an event to Sentry; the same id after the
        // Information call shows that call added no new event.
        var startEvent = SentrySdk.LastEventId;
        Log.Information("an information event");
        var afterInformation = SentrySdk.LastEventId;
        plugin.Dispose();

        Assert.NotEqual(SentryId.Empty, startEvent);
        Assert.Equal(startEvent, afterInformation);
        Assert.Equal(new[]
        {
            "INFO SailPlay starts: \"iiko-sailplay\", version:\"10.10.11.1\", env:\"official\", terminal:\"Front 1\", restaurant:\"Cafe on Main\"",
            "WARN Start project:\"iiko-sailplay\", version:\"10.10.11.1\", env:\"official\"",
            "INFO an information event", "INFO SailPlay stops.", "INFO SailPlay subscriptions released.",
            "INFO Plugin stopped."
        }, Lines);
    }

    [Fact]
    public void FailedLoadIsLoggedAndUnloadStillRuns()
    {
        // This is set after the constructor, so reading the terminal throws during load.
        PluginContext.Operations = new FailingOperations();

        var plugin = new EntryPoint();
        plugin.Dispose();

        // Both the message and the exception message are "host unavailable", joined by HostLog's
        // two-argument Error.
        Assert.Contains("ERROR host unavailable host unavailable", Lines);
        Assert.Equal("INFO Plugin stopped.", Lines.Last());
    }

    private sealed class FailingOperations : IOperations
    {
        public Terminal GetHostTerminal() => throw new InvalidOperationException("host unavailable");
        public Restaurant GetHostRestaurant() => throw new InvalidOperationException("host unavailable");
    }
}
