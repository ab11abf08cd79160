using Telbeno.Zalsatia.Common;

namespace Telbeno.Zalsatia.Diagnostics.Service
{
    public static class InstrumentationServiceClientFactory
    {
        /// <summary>
        /// A client for the InstrumentationServiceUrl setting, or null when it is not set.
        /// </summary>
        public static IInstrumentationServiceClient ServiceClient
        {
            get
            {
                string serviceUrl = TelbenoConfiguration.TelbenoConfigurationInstance.GetSingleValue("InstrumentationServiceUrl");
                return string.IsNullOrEmpty(serviceUrl) ? null : new InstrumentationServiceClient(serviceUrl);
            }
        }
    }
}
