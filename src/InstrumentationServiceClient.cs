/*
 * Sends instrumentation records to a service over HTTP. Every public method ends in Post, which
 * wraps the records in a JSON array and posts it to the service URL plus "log" or "error". The
 * non-Sync methods queue Post on the thread pool and return before the request is made. The Sync
 * methods block until the response arrives.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Telbeno.Zalsatia.Diagnostics.Service
{
    /// <summary>
    /// Posts records as a JSON array; the Sync calls wait for the service's answer.
    /// </summary>
    public sealed class InstrumentationServiceClient : IInstrumentationServiceClient
    {
        private static readonly HttpClient m_HttpClient = new HttpClient();
        private readonly string m_ServiceUrl;

        public InstrumentationServiceClient(string serviceUrl)
        {
            m_ServiceUrl = serviceUrl;
        }

        public void InstrumentLog(InstrumentationData logData)
        {
            // A single record is wrapped in a one-element array, so the body always has the same
            // array shape as a batch.
            Task.Run(() => Post("log", new[] { logData }));
        }

        public void InstrumentLog(Collection<InstrumentationData> logData)
        {
            Task.Run(() => Post("log", logData));
        }

        public void InstrumentLogSync(InstrumentationData logData)
        {
            Post("log", new[] { logData });
        }

        public void InstrumentLogSync(Collection<InstrumentationData> logData)
        {
            Post("log", logData);
        }

        public void InstrumentError(FunctionalityErrorData errorData)
        {
            Task.Run(() => Post("error", new[] { errorData }));
        }

        /// <summary>
        /// HttpClient.Send is synchronous, so Post holds its thread until the response comes back.
        /// </summary>
        private void Post<T>(string path, IEnumerable<T> records)
        {
            using HttpResponseMessage response = m_HttpClient.Send(new HttpRequestMessage(HttpMethod.Post, m_ServiceUrl + path)
            {
                Content = new StringContent(JsonSerializer.Serialize(records), Encoding.UTF8, "application/json"),
            });
            // A non-2xx status becomes an HttpRequestException, which reaches the caller of a Sync
            // method.
            response.EnsureSuccessStatusCode();
        }
    }
}
