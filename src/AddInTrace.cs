/*
 * Forwards a message to Trace, so it reaches every registered listener.
 */
using System.Diagnostics;

namespace Telbeno.Zalsatia.Logger
{
    public static class AddInTrace
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
