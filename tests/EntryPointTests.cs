using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Plugin.Extensions;
using Resto.Front.Api;
using Serilog;
using Xunit;

// PluginContext and Serilog's Log are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.SailPlayPlugin.Tests
{
    public class EntryPointTests
    {
        /// <summary>
        /// The quotes match how Serilog renders string property values inside a message.
        /// </summary>
        private static readonly string Version =
            $"project:\"{Consts.ProjectName}\", version:\"{Consts.ReleaseVersion}\", env:\"{Consts.ReleaseType}\"";

        private readonly StringWriter log = new StringWriter();

        public EntryPointTests()
        {
            PluginContext.Log = new TerminalLog(log);
            PluginContext.Operations = new HostOperations(new Terminal(Guid.NewGuid(), "Terminal 1"), new Restaurant("Cafe", "D01"));
        }

        [Fact]
        public void StartLogsRunThenStart()
        {
            using (new EntryPoint())
            {
                var text = log.ToString();
                var run = text.IndexOf($"INFO Run {Version}", StringComparison.Ordinal);
                Assert.True(run >= 0, text);
                // The Start line must come after the Run line, not just appear somewhere.
                Assert.True(text.IndexOf($"WARN Start {Version}", StringComparison.Ordinal) > run, text);
            }
        }

        [Fact]
        public void StartupFailureIsLoggedAndDisposeStillStops()
        {
            // With no operations, the test expects an error as the first entry and no Start line.
            PluginContext.Operations = null;

            var plugin = new EntryPoint();
            var text = log.ToString();
            Assert.StartsWith("ERROR ", text);
            Assert.DoesNotContain("WARN Start", text);

            plugin.Dispose();
            // The ending newline comes from TerminalLog writing each entry with WriteLine.
            Assert.EndsWith("INFO Plugin stopped." + Environment.NewLine, log.ToString());
        }

        [Fact]
        public void StopLogsAndReleasesTheSubscription()
        {
            new EntryPoint().Dispose();
            var text = log.ToString();
            Assert.Contains("INFO Stop project" + Environment.NewLine, text);
            Assert.EndsWith("INFO Plugin stopped." + Environment.NewLine, text);

            // The handler is removed by now, so the unobserved exception must leave no ERROR line.
            RaiseUnobservedTaskException();
            Assert.DoesNotContain("ERROR", log.ToString());
        }

        [Fact]
        public void UnobservedTaskExceptionIsLogged()
        {
            using (new EntryPoint())
            {
                RaiseUnobservedTaskException();
                var text = log.ToString();
                Assert.Contains("ERROR Unobserved task exception System.AggregateException", text);
                // The inner exception's message, "unobserved", must show up in the logged
                // exception text.
                Assert.Contains("(unobserved)", text);
            }
        }

        [Fact]
        public void IikoSinkMapsLevels()
        {
            var exception = new InvalidOperationException("failed");
            // Disposing the logger flushes it before the log is read.
            using (var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger())
            {
                logger.Error(exception, "error {Number}", 1);
                logger.Error("error {Number}", 2);
                logger.Information("information");
                logger.Warning(exception, "warning");
                logger.Debug("debug");
                logger.Fatal(exception, "fatal");
            }

            var expected = new[]
            {
                $"ERROR error 1 {exception}", "ERROR error 2", "INFO information", "WARN warning", "WARN debug", $"ERROR fatal {exception}", ""
            };
            Assert.Equal(string.Join(Environment.NewLine, expected), log.ToString());
        }

        private static void RaiseUnobservedTaskException()
        {
            // Fault is never inlined, so nothing keeps its faulted task alive; the collection and
            // finalizer wait make the task's finalizer raise UnobservedTaskException now.
            Fault();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Fault() => Task.FromException(new InvalidOperationException("unobserved"));
    }
}
