using System;
using System.IO;
using System.Xml.Linq;

namespace Telbeno.Zalsatia.Common
{
    public sealed class TelbenoConfiguration
    {
        public static TelbenoConfiguration TelbenoConfigurationInstance { get; } = new TelbenoConfiguration();

        /// <summary>
        /// The text of the element named key in Telbeno.config beside the application, else null.
        /// </summary>
        public string GetSingleValue(string key)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Telbeno.config");
            return File.Exists(path) ? XDocument.Load(path).Root.Element(key)?.Value : null;
        }
    }
}
