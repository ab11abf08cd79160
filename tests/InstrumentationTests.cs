/*
 * Tests that run an HttpListener on a loopback port to collect each request's path and body. The
 * static constructor starts the listener and routes Trace output into a StringWriter. The instance
 * constructor empties both before each test. Create writes Telbeno.config beside the test binaries
 * and builds a fresh Instrumentation, so each test reads its own settings. WaitFor polls for the
 * posts that are made in the background.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net;
using Telbeno.Zalsatia.Diagnostics;
using Xunit;

public class InstrumentationTests
{
    // The service keeps the path and body of each request.
    const string Url = "http://127.0.0.1:8086/";
    static readonly ConcurrentQueue<string> received = new();
    static readonly StringWriter trace = new();

    static InstrumentationTests()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                // Stores path and raw body, e.g. "/log [{...}]", the same shape that Log builds
                // for comparison.
                received.Enqueue(context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                // Closing sends an empty 200 response, so the client's EnsureSuccessStatusCode
                // passes.
                context.Response.Close();
            }
        });
        Trace.Listeners.Add(new TextWriterTraceListener(trace));
    }

    public InstrumentationTests()
    {
        // xUnit builds a new instance per test and runs this class's tests one after another, so
        // this resets the shared static state.
        received.Clear();
        trace.GetStringBuilder().Clear();
    }

    static Instrumentation Create(string enableInstrumentation, string enableErrorLogging)
    {
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Telbeno.config"),
            $"<c><EnableInstrumentation>{enableInstrumentation}</EnableInstrumentation><EnableErrorLogging>{enableErrorLogging}</EnableErrorLogging><InstrumentationServiceUrl>{Url}</InstrumentationServiceUrl></c>");
        // Passing true reaches a non-public constructor, so each test gets its own instance rather
        // than Instrumentation.Current.
        return (Instrumentation)Activator.CreateInstance(typeof(Instrumentation), true);
    }

    static string[] WaitFor(int count)
    {
        // Stops after 5 seconds without failing; the following assertion then shows whatever did
        // arrive.
        SpinWait.SpinUntil(() => received.Count >= count, 5000);
        return received.ToArray();
    }

    static InstrumentationData Record(string functionality) => new() { Functionality = functionality, Details = "d" };

    static string Log(params string[] functionalities) =>
        "/log [" + string.Join(",", functionalities.Select(f => $"{{\"Functionality\":\"{f}\",\"Details\":\"d\"}}")) + "]";

    [Fact]
    public void UsageRecordsReachLog()
    {
        // Checks that a padded, upper-case " TRUE " still enables instrumentation.
        Instrumentation instrumentation = Create(" TRUE ", "true");
        instrumentation.InstrumentLogSync(Record("a"));
        instrumentation.InstrumentLogSync(new Collection<InstrumentationData> { Record("b"), Record("c") });
        // The listener enqueues before it responds and the Sync calls wait for the response, so
        // the queue is complete without waiting.
        Assert.Equal(new[] { Log("a"), Log("b", "c") }, received);
        instrumentation.InstrumentLog(Record("e"));
        instrumentation.InstrumentLog(new Collection<InstrumentationData> { Record("f") });
        // The two background posts may land in either order, so they are sorted before comparing.
        Assert.Equal(new[] { Log("e"), Log("f") }, WaitFor(4).Skip(2).Order());
    }

    [Fact]
    public void ErrorReportsReachErrorOnlyWithErrorLoggingOn()
    {
        Create("true", "true").InstrumentError(new FunctionalityErrorData { Functionality = "a", ErrorMessage = "m" });
        Assert.Equal(new[] { "/error [{\"Functionality\":\"a\",\"ErrorMessage\":\"m\"}]" }, WaitFor(1));

        received.Clear();
        // With error logging set to "no", the error must not be posted; the Sync log that follows
        // gives the background path time to show up if it had.
        Instrumentation instrumentation = Create("true", "no");
        instrumentation.InstrumentError(new FunctionalityErrorData());
        instrumentation.InstrumentLogSync(Record("b"));
        Assert.Equal(new[] { Log("b") }, received);
        Assert.Contains("Error logging is disabled.", trace.ToString());
    }

    [Fact]
    public void InstrumentationOffDropsEverything()
    {
        // "yes" does not count as enabled, so even a Sync call posts nothing.
        Create("yes", "true").InstrumentLogSync(Record("a"));
        Assert.Empty(received);
        Assert.Contains("Instrumentation is disabled.", trace.ToString());
    }
}
