/*
 * One usage record, posted as an element of a JSON array to the log path.
 */
namespace Telbeno.Zalsatia.Diagnostics
{
    public class InstrumentationData
    {
        public string Functionality { get; set; }
        public string Details { get; set; }
    }
}
