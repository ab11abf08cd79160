/*
 * Demonstrates the instrumentation API against the shared Instrumentation.Current instance: trace
 * output goes to the console, and a two-record batch, then one record and one error report, are
 * passed in.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Telbeno.Zalsatia.Diagnostics;

Trace.Listeners.Add(new ConsoleTraceListener());
Instrumentation instrumentation = Instrumentation.Current;
instrumentation.InstrumentLogSync(new Collection<InstrumentationData>
{
    new InstrumentationData { Functionality = "Open" },
    new InstrumentationData { Functionality = "Save" },
});
instrumentation.InstrumentLog(new InstrumentationData { Functionality = "Print" });
instrumentation.InstrumentError(new FunctionalityErrorData { Functionality = "Export", ErrorMessage = "Disk full" });
// Gives the background calls time to run before the process exits.
Thread.Sleep(1000);
