/*
 * The contract for usage and error reporting. In the service client, InstrumentLog returns at once
 * while InstrumentLogSync waits for the post, and each takes a single record or a batch.
 */
using System.Collections.ObjectModel;

namespace Telbeno.Zalsatia.Diagnostics
{
    public interface IInstrumentation
    {
        void InstrumentLog(InstrumentationData logData);
        void InstrumentLog(Collection<InstrumentationData> logData);
        void InstrumentLogSync(InstrumentationData logData);
        void InstrumentLogSync(Collection<InstrumentationData> logData);
        void InstrumentError(FunctionalityErrorData errorData);
    }
}
