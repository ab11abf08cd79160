/*
 * Marker for the service-backed IInstrumentation; it adds no members of its own.
 */
namespace Telbeno.Zalsatia.Diagnostics.Service
{
    public interface IInstrumentationServiceClient : IInstrumentation
    {
    }
}
