/*
 * Gates diagnostic logging behind two configuration switches and forwards accepted calls to a
 * service client from a factory. A single shared instance is built on first use of the type, and
 * its constructor reads the settings and obtains the client. Each public method checks the
 * instrumentation switch first, writes a trace line and returns if it is off, and otherwise passes
 * the data on if a client exists. Error reports also need the error-logging switch.
 */
using System.Collections.ObjectModel;
using Telbeno.Zalsatia.Common;
using Telbeno.Zalsatia.Logger;
using Telbeno.Zalsatia.Diagnostics.Service;

namespace Telbeno.Zalsatia.Diagnostics
{
    public sealed class Instrumentation : IInstrumentation
    {

        #region members

        /// <summary>
        /// Stays null when instrumentation is off at startup, because the constructor then never
        /// fetches a client.
        /// </summary>
        private IInstrumentationServiceClient m_IInstrumentationServiceClient;
        /// <summary>
        /// Created through the private constructor, so the settings are read once for the life of
        /// the process.
        /// </summary>
        private static readonly Instrumentation current = new Instrumentation();
        private bool m_InstrumentationEnabled;
        private bool m_IsErrorLoggingEnabled;
        #endregion


        #region public methods

        /// <summary>
        /// The only way callers reach the instance, since the constructor is private.
        /// </summary>
        static public Instrumentation Current
        {
            get
            {
                return current;
            }
        }

        public void InstrumentLog(InstrumentationData logData)
        {
            if (!m_InstrumentationEnabled)
            {
                AddInTrace.WriteLine("Instrumentation is disabled.");
                return;
            }

            // Only a null client is checked here, so a null logData is handed to the client
            // unchanged.
            if (m_IInstrumentationServiceClient != null)
            {
                m_IInstrumentationServiceClient.InstrumentLog(logData);
            }
        }

        public void InstrumentLog(Collection<InstrumentationData> logData)
        {
            if (!m_InstrumentationEnabled)
            {
                AddInTrace.WriteLine("Instrumentation is disabled.");
                return;
            }

            if (m_IInstrumentationServiceClient != null)
            {
                m_IInstrumentationServiceClient.InstrumentLog(logData);
            }
        }

        /// <summary>
        /// Same gating as InstrumentLog, but calls the client's synchronous variant.
        /// </summary>
        public void InstrumentLogSync(InstrumentationData logData)
        {
            if (!m_InstrumentationEnabled)
            {
                AddInTrace.WriteLine("Instrumentation is disabled.");
                return;
            }

            if (m_IInstrumentationServiceClient != null)
            {
                m_IInstrumentationServiceClient.InstrumentLogSync(logData);
            }
        }

        public void InstrumentLogSync(Collection<InstrumentationData> logData)
        {
            if (!m_InstrumentationEnabled)
            {
                AddInTrace.WriteLine("Instrumentation is disabled.");
                return;
            }

            if (m_IInstrumentationServiceClient != null)
            {
                m_IInstrumentationServiceClient.InstrumentLogSync(logData);
            }
        }

        public void InstrumentError(FunctionalityErrorData errorData)
        {
            if (!m_InstrumentationEnabled)
            {
                AddInTrace.WriteLine("Instrumentation is disabled.");
                return;
            }

            // Checked after the main switch, so error logging can be on only while instrumentation
            // is on.
            if (!m_IsErrorLoggingEnabled)
            {
                AddInTrace.WriteLine("Error logging is disabled.");
                return;
            }

            if (m_IInstrumentationServiceClient != null)
            {
                m_IInstrumentationServiceClient.InstrumentError(errorData);
            }
        }

        #endregion


        #region private methods

        /// <summary>
        /// Settings must be read before the client is fetched, because the fetch depends on the
        /// parsed switch.
        /// </summary>
        private Instrumentation()
    	{
            ReadInstrumentationSettings();

            if (m_InstrumentationEnabled)
            {
                RetrieveServiceClient();
            }
    	}

        private void RetrieveServiceClient()
        {
            if (m_IInstrumentationServiceClient == null)
            {
                m_IInstrumentationServiceClient = InstrumentationServiceClientFactory.ServiceClient;
            }
        }

        private void ReadInstrumentationSettings()
        {
            string settingValue = TelbenoConfiguration.TelbenoConfigurationInstance.GetSingleValue("EnableInstrumentation");
            // bool.TryParse accepts "true" or "True" in any case; a value such as "yes" or a
            // missing value fails, and the flag ends up false.
            bool isParsed = bool.TryParse(settingValue, out m_InstrumentationEnabled);
            if (!isParsed)
            {
                m_InstrumentationEnabled = false;
            }

            // The error-logging setting is read only when instrumentation is on; otherwise the
            // flag keeps its default false.
            if (m_InstrumentationEnabled)
            {
                settingValue = TelbenoConfiguration.TelbenoConfigurationInstance.GetSingleValue("EnableErrorLogging");
                isParsed = bool.TryParse(settingValue, out m_IsErrorLoggingEnabled);
                if (!isParsed)
                {
                    m_IsErrorLoggingEnabled = false;
                }
            }
        }

        #endregion

    }
}
